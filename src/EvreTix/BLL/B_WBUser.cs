/*
 * Reads a profile's tag string from Microb by the Microb row id rather than the member ID, and
 * saves profile changes through B_Microb.
 */
using System.Data;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    public class B_WBUser
    {
        /// <summary>
        /// 微博的标签（列 BiaoQian，如 ",旅行,美食,"）
        /// </summary>
        public DataTable GetBiaoQianById(int microbId)
        {
            return SqlHelper.ExecuteTable("SELECT BiaoQian FROM Microb WHERE id=@p0", microbId);
        }

        public bool UpdateMicrob(M_Microb model)
        {
            return new B_Microb().GetUpdate(model);
        }
    }
}
