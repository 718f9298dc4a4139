/*
 * SQLite row in table Messages for one message: Id maps to the auto-assigned column _id, with
 * text, time, an IsIncoming flag and an attachment URL.
 */
using System;

using SQLite;

namespace AlteDor.Mobile.Models
{
    [Table("Messages")]
    public class Message
    {
        [Column("_id"), PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Text { get; set; }
        public DateTime MessagDateTime { get; set; }
        public bool IsIncoming { get; set; }
        public string AttachementUrl { get; set; }
    }
}
