using System.Diagnostics.CodeAnalysis;
using System;

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>Specifies that a value that may be <see langword="null" /> should still be treated as non-nullable by the analyzer.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property)]
    internal sealed class AllowNullAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the <see cref="AllowNullAttribute"/> class.</summary>
        public AllowNullAttribute()
        {
        }
    }

    /// <summary>Specifies that when a method returns <see cref="ReturnValue"/>, the parameter may not be <see langword="null" /> even if its corresponding type allows it.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class NotNullWhenAttribute : Attribute
    {
        /// <summary>Initializes the attribute with the specified return value condition.</summary>
        /// <param name="returnValue">
        /// The return value condition. If the method returns this value,
        /// the associated parameter will not be <see langword="null" />.
        /// </param>
        public NotNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;

        /// <summary>Gets a value indicating whether the parameter is not <see langword="null" />.</summary>
        public bool ReturnValue { get; }
    }
}
namespace BrideRo
{
    /// <summary>
    /// Holds a contact message with no validation. Any string may be null, and Id stays 0 until it
    /// is assigned.
    /// </summary>
    public class ContactUsMessageModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }

        public string Message { get; set; }
        /// <summary>
        /// Nullable, so it has three states: null when never set, otherwise true or false.
        /// </summary>
        public bool? RequestCallBack { get; set; }
    }

}
