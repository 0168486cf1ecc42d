namespace EvreTix.Common
{
    /// <summary>
    /// 用户输入的处理
    /// </summary>
    public static class BaseClass
    {
        /// <summary>
        /// 去掉可注入页面的字符（不用 &amp;#..; 形式，以免与话题的 # 混淆）
        /// </summary>
        public static string CheckInjection(string input)
        {
            if (input == null)
            {
                return "";
            }
            return input.Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>
        /// 转成可显示的 HTML：去掉注入字符，换行变为 &lt;br /&gt;
        /// </summary>
        public static string Htmlcode(string input)
        {
            return CheckInjection(input).Replace("\r\n", "\n").Replace("\n", "<br />");
        }

        /// <summary>
        /// 作为单引号字符串参数放进 HTML 属性里的脚本（如 onclick）
        /// </summary>
        public static string JsArg(string value)
        {
            return System.Web.HttpUtility.HtmlAttributeEncode(System.Web.HttpUtility.JavaScriptStringEncode(value));
        }
    }
}
