/*
 * Reads and updates themes in MbTheme, and ranks cities by how many topics their members posted.
 * TopicNum is not recomputed here; GetUpdateNum stores whatever count the caller passes in.
 */
using System.Data;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 微博话题
    /// </summary>
    public class B_MbTheme
    {
        public int GetInsert(M_MbTheme model)
        {
            return SqlHelper.Insert("MbTheme", model);
        }

        public M_MbTheme GetSelect(int id)
        {
            return SqlHelper.GetModel<M_MbTheme>("SELECT * FROM MbTheme WHERE id=@p0", id);
        }

        public bool GetUpdateNum(int id, int topicNum)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE MbTheme SET TopicNum=@p1 WHERE id=@p0", id, topicNum) > 0;
        }

        /// <summary>
        /// 按条件（如 " WHERE Recommon=0"）与排序查话题
        /// </summary>
        public DataTable Select_con(string where, string order)
        {
            // where and order are spliced in as written, so where must carry its own WHERE
            // keyword; empty strings return every row in no set order.
            return SqlHelper.ExecuteTable("SELECT * FROM MbTheme " + where + " " + order);
        }

        /// <summary>
        /// 热门话题：微博数多的在前；classId、isUse 小于 0 时不限
        /// </summary>
        public DataTable SelectOrderAtten(int top, int classId, int isUse)
        {
            // For example, classId -1 with isUse 1 lists in-use themes of every class, at most top
            // rows.
            return SqlHelper.ExecuteTable("SELECT * FROM MbTheme WHERE (@p1 < 0 OR ClassId=@p1) AND (@p2 < 0 OR IsUse=@p2) ORDER BY TopicNum DESC, Attention DESC, id DESC LIMIT @p0", top, classId, isUse);
        }

        /// <summary>
        /// 热门城市（列 CityName、Num）：微博多的在前，当前城市排第一
        /// </summary>
        public DataTable SelectCity(string city, int top)
        {
            // b.County=@p0 yields 1 for the current city, so sorting on it descending lists that
            // city first even when it has fewer topics. Blank counties are left out.
            return SqlHelper.ExecuteTable("SELECT b.County AS CityName, COUNT(*) AS Num FROM Mbtopic t JOIN UserBase b ON b.UserId=t.MbID WHERE b.County<>'' GROUP BY b.County ORDER BY b.County=@p0 DESC, Num DESC LIMIT @p1", city, top);
        }
    }
}
