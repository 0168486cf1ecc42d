/*
 * Checks members against Users and keeps them signed in with a cookie holding the UserID and a
 * digest. SetLoginState writes the cookie once AuthenticateUser has returned a member. GetLogin
 * later recomputes the digest from the database row and accepts the cookie only if it matches and
 * Status is 0, then caches that result for the rest of the request. Other classes call GetLogin to
 * limit their queries to the current member.
 */
using System;
using System.Data;
using System.Web;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员：登录状态保存在 Cookie 中，每次按会员表核对
    /// </summary>
    public class B_User
    {
        private const string CookieName = "MicroLogin";

        private static string LoginKey(M_UserInfo mu)
        {
            // Hashes the ID, name and stored password hash together, so changing a member's name
            // or password makes every cookie issued earlier fail the check in GetLogin.
            return StringHelper.MD5(mu.UserID + "|" + mu.UserName + "|" + mu.UserPwd);
        }

        public M_UserInfo AuthenticateUser(string userName, string password)
        {
            M_UserInfo mu = GetUserByName(userName);
            // The stored UserPwd is compared with the MD5 of the given password; a missing user or
            // a wrong password returns an empty model, not null.
            if (mu.IsNull || mu.UserPwd != StringHelper.MD5(password))
            {
                return new M_UserInfo();
            }
            return mu;
        }

        public void SetLoginState(M_UserInfo mu, string expires)
        {
            HttpCookie cookie = new HttpCookie(CookieName);
            cookie["UserID"] = mu.UserID.ToString();
            cookie["LoginKey"] = LoginKey(mu);
            cookie.HttpOnly = true;
            // Only "Day" sets an expiry one day ahead; any other value leaves a session cookie
            // that ends when the browser closes.
            if (expires == "Day")
            {
                cookie.Expires = DateTime.Now.AddDays(1);
            }
            HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// 当前登录的会员（每个请求查一次）；未登录、Cookie 不符或帐户被锁定时为空模型
        /// </summary>
        public M_UserInfo GetLogin()
        {
            HttpContext context = HttpContext.Current;
            // Items lasts for one request, so the database is read at most once per request even
            // when several classes call GetLogin.
            M_UserInfo mu = context.Items[CookieName] as M_UserInfo;
            if (mu == null)
            {
                HttpCookie cookie = context.Request.Cookies[CookieName];
                mu = cookie == null ? new M_UserInfo() : GetUserByUserID(DataConverter.CLng(cookie["UserID"]));
                // With no cookie, mu is the empty model and the IsNull test must end the check
                // before cookie is read, because cookie is null on that path. A non-zero Status
                // signs the member out for this request.
                if (mu.IsNull || mu.Status != 0 || cookie["LoginKey"] != LoginKey(mu))
                {
                    mu = new M_UserInfo();
                }
                context.Items[CookieName] = mu;
            }
            return mu;
        }

        public bool CheckLogin()
        {
            return !GetLogin().IsNull;
        }

        public M_UserInfo GetUserByName(string userName)
        {
            return SqlHelper.GetModel<M_UserInfo>("SELECT * FROM Users WHERE UserName=@p0", userName);
        }

        public M_UserInfo GetUserIDByUserName(string userName)
        {
            return GetUserByName(userName);
        }

        public M_UserInfo GetUserByUserID(int userId)
        {
            return SqlHelper.GetModel<M_UserInfo>("SELECT * FROM Users WHERE UserID=@p0", userId);
        }

        public M_Uinfo GetUserBaseByuserid(int userId)
        {
            return SqlHelper.GetModel<M_Uinfo>("SELECT * FROM UserBase WHERE UserId=@p0", userId);
        }

        public bool UpDateUser(M_UserInfo mu)
        {
            return SqlHelper.Update("Users", mu);
        }

        /// <summary>
        /// 最近发过微博的会员（推荐用户）
        /// </summary>
        public DataTable HouseUser(int top)
        {
            // Only members with Status 0 are listed; ties on MicrobTime go to the higher UserID.
            return SqlHelper.ExecuteTable("SELECT * FROM Users WHERE Status=0 ORDER BY MicrobTime DESC, UserID DESC LIMIT @p0", top);
        }

        /// <summary>
        /// 记下会员最近发微博的时间
        /// </summary>
        public bool UpadateMicrob(int userId, DateTime time)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE Users SET MicrobTime=@p1 WHERE UserID=@p0", userId, time) > 0;
        }

        /// <summary>
        /// 用户名含关键字的会员
        /// </summary>
        public DataTable GetNames(string key)
        {
            return SqlHelper.ExecuteTable("SELECT UserID, UserName FROM Users WHERE UserName LIKE '%' || @p0 || '%'", key);
        }
    }
}
