/*
 * Passes a login on to ucApi.Func.uc_user_login, but only when the config's Discuz value is
 * exactly "True".
 */
namespace EvreTix.API
{
    /// <summary>
    /// 把登录转交给 ~/Config/pdo.config 中开启的外部应用
    /// </summary>
    public class ApiAction
    {
        public void Login(string userName, string password, int type)
        {
            if (new ApiConfig("~/Config/pdo.config").Discuz == "True")
            {
                ucApi.Func.uc_user_login(userName, password);
            }
        }
    }
}
