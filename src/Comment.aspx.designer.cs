public partial class t_Comment
{
    protected global::System.Web.UI.WebControls.Literal liSite;
    protected global::System.Web.UI.WebControls.Literal logtxt;
    protected global::System.Web.UI.WebControls.TextBox sear_input;
    protected global::System.Web.UI.WebControls.Image Image1;
    protected global::System.Web.UI.WebControls.Literal bTopic;
    protected global::System.Web.UI.WebControls.Literal liSendto;
    protected global::System.Web.UI.WebControls.Literal liLink;
    protected global::System.Web.UI.WebControls.Literal liCom;
    protected global::System.Web.UI.WebControls.Repeater MicrobList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageList;
    protected global::System.Web.UI.WebControls.Repeater repHotCity;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
    protected global::System.Web.UI.WebControls.Repeater repTheme;
}
