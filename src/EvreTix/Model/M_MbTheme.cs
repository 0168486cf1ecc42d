/*
 * One MbTheme row. The popular list sorts by TopicNum, then Attention, and filters on ClassId and
 * IsUse; GetUpdateNum stores TopicNum using a count the caller computes.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 微博话题
    /// </summary>
    public class M_MbTheme
    {
        public int id { get; set; }
        public string ThemeCon { get; set; } = "";
        public int Attention { get; set; }
        public int ClassId { get; set; }
        public int Creater { get; set; }
        public DateTime CreateTime { get; set; }
        public int Hot { get; set; }
        public int IsUse { get; set; }
        public int Recommon { get; set; }
        public int TopicNum { get; set; }
    }
}
