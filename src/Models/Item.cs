/*
 * Data classes for a list of requests returned with a timestamp and status. Each item's service,
 * status and action are lists of language and text pairs.
 */
using System;
using System.Collections.Generic;
namespace JaldeZo.Models
{
    public class Service
    {
        public String language { get; set; }
        public String text { get; set; }
    }

    public class Status
    {
        public String language { get; set; }
        public String text { get; set; }
    }

    public class ServiceAction
    {
        public String language { get; set; }
        public String text { get; set; }
    }

    /// <summary>
    /// service, status and action each hold one entry per language. None of these lists is
    /// initialised, so they stay null until assigned.
    /// </summary>
    public class Item
    {
        public List<Service> service { get; set; }
        public String requestId { get; set; }
        public List<Status> status { get; set; }
        public List<ServiceAction> action { get; set; }
        public DateTime creationDate { get; set; }
    }

    /// <summary>
    /// Top-level result. Its status field is a plain string, unlike the per-language Status entries
    /// on each item.
    /// </summary>
    public class MyRequestsAPIResult
    {
        public List<Item> items { get; set; }
        public DateTime timeStamp { get; set; }
        public String status { get; set; }
    }

}
