/*
 * One audit finding for a tree under one TreeAuditRule, with Level, Message and resolution state.
 * ToString gives Level, a space, Field, a colon, then Message.
 */
namespace CruiseDAL.V3.Models
{
    public class TreeError
    {
        public string CruiseID { get; set; }
        public string TreeID { get; set; }
        public string TreeAuditRuleID { get; set; }
        public string Field { get; set; }
        public string Level { get; set; }
        public string Message { get; set; }
        public bool IsResolved { get; set; }
        public string Resolution { get; set; }
        public string Initials { get; set; }

        public override string ToString() => $"{Level} {Field}: {Message}";
    }
}
