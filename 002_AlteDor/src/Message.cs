/*
 * Result envelopes for service calls. ReturnValue<TEntity> carries a Message together with a list
 * of entities, a single entity, or both, and ReturnValue carries the Message alone.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace AlteDor
{
    /// <summary>
    /// Message with English and Farsi title and content; isError and exception describe a failure.
    /// </summary>
    public class Message
    {
        public int messageCode { get; set; }
        public string enContent { get; set; }
        public string frContent { get; set; }
        public string enTitle { get; set; }
        public string frTitle { get; set; }
        public bool isError { get; set; }
        public DateTime date { get; set; }
        public Exception exception { get; set; }
    }

    /// <summary>
    /// The class constraint limits TEntity to reference types, so a result without an entity leaves
    /// ModelClass null and ModelClassList null unless set.
    /// </summary>
    public class ReturnValue<TEntity> where TEntity : class
    {
        public Message message { get; set; }
        public List<TEntity> ModelClassList { get; set; }
        public TEntity ModelClass { get; set; }
    }

    public class ReturnValue
    {
        public Message message { get; set; }
    }
}
