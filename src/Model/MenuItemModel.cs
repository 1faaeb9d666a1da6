/*
 * MenuItemModel describes one menu entry: id, title, icon, a target-type string, a Type object and
 * a visibility flag. PhonePrefixModel pairs a phone prefix id with its display name.
 */
using System;

namespace JaldeZo.Model
{
    public class MenuItemModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public string TargetType { get; set; }
        public Type ObjectType { get; set; }
        public bool ISVisible { get; set; }
    }

    public class PhonePrefixModel
    {
        public int PrefixId { get; set; }
        public string PrefixName { get; set; }
    }
}
