public partial class Weibo_Topic
{
    protected global::System.Web.UI.WebControls.Literal liSite;
    protected global::System.Web.UI.WebControls.Literal logtxt;
    protected global::System.Web.UI.WebControls.TextBox sear_input;
    protected global::System.Web.UI.WebControls.Repeater repeateTheme;
    protected global::System.Web.UI.WebControls.Repeater repHot;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageList;
    protected global::System.Web.UI.WebControls.Image userface;
    protected global::System.Web.UI.WebControls.Literal lblName;
    protected global::System.Web.UI.WebControls.Literal lblAddress;
    protected global::System.Web.UI.WebControls.Literal Attention;
    protected global::System.Web.UI.WebControls.Literal Fans;
    protected global::System.Web.UI.WebControls.Literal Allnum;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
}
