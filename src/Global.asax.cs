namespace ASP
{
    /// <summary>
    /// 应用程序类：Global.asax 继承它（ClassName 另取，免得运行时生成的类与它同名）
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
