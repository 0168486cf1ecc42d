/*
 * Holds one member's microblog profile row, loaded and saved by SqlHelper, which matches property
 * names to column names. String properties start empty, so a column that is NULL or missing leaves
 * "" rather than null.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 会员的微博
    /// </summary>
    public class M_Microb
    {
        public int id { get; set; }
        public int UserId { get; set; }
        public string Mbtitle { get; set; } = "";
        public string Keywords { get; set; } = "";
        public string MbAdd { get; set; } = "";
        public string MbContent { get; set; } = "";
        public string Record { get; set; } = "";
        public string Description { get; set; } = "";
        public string BlogURL { get; set; } = "";
        public string MicroBoUrl { get; set; } = "";
        public int Attention { get; set; }
        /// <summary>
        /// The tests read Fans and Attention from table Microb. Following someone raises the
        /// followed member's Fans and the follower's Attention by one each.
        /// </summary>
        public int Fans { get; set; }
        public int Certification { get; set; }
        public int Comment { get; set; }
        public int Elect { get; set; }
        public int Reprinted { get; set; }
        public int Start { get; set; }
        public DateTime AddTime { get; set; }
        public string ThemeId { get; set; } = "";
        /// <summary>
        /// In the tests, tags are stored with a comma before and after each one, as in ",旅行,美食,".
        /// </summary>
        public string BiaoQian { get; set; } = "";
    }
}
