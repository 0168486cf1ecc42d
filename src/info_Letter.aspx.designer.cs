public partial class Microb_info_Letter
{
    protected global::System.Web.UI.WebControls.Literal liSite;
    protected global::System.Web.UI.WebControls.Literal logtxt;
    protected global::System.Web.UI.WebControls.TextBox sear_input;
    protected global::System.Web.UI.WebControls.Repeater MicrobList;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageList;
    protected global::System.Web.UI.WebControls.HiddenField hfid;
    protected global::System.Web.UI.WebControls.Literal lblName;
    protected global::System.Web.UI.WebControls.Literal hfAtt;
    protected global::System.Web.UI.WebControls.Literal Attention;
    protected global::System.Web.UI.WebControls.Literal liHfFans;
    protected global::System.Web.UI.WebControls.Literal Fans;
    protected global::System.Web.UI.WebControls.Literal liMicb;
    protected global::System.Web.UI.WebControls.Literal Allnum;
    protected global::System.Web.UI.WebControls.Label labQQ;
    protected global::System.Web.UI.WebControls.Label BirthDay;
    protected global::System.Web.UI.WebControls.Label lbqMSN;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl p123;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lables;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl labless;
    protected global::System.Web.UI.WebControls.DataList dlBiaoQian;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
    protected global::System.Web.UI.WebControls.Repeater repTheme;
}
