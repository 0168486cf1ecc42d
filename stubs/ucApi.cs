// 替身：UCenter 单点登录服务器在此无法取得。本文件只让登录代码能运行：
// 每个登录都答作未知用户（Uid 小于 1），不连接任何服务器。
namespace ucApi
{
    public static class Func
    {
        public static UcLoginResult uc_user_login(string username, string password)
        {
            return new UcLoginResult { Uid = -1 };
        }
    }

    public class UcLoginResult
    {
        public int Uid { get; set; }
    }
}
