public partial class Microb_Search
{
    protected global::System.Web.UI.WebControls.Image userface;
    protected global::System.Web.UI.WebControls.Literal lblName;
    protected global::System.Web.UI.WebControls.Literal lblAddress;
    protected global::System.Web.UI.WebControls.Literal Attention;
    protected global::System.Web.UI.WebControls.Literal hfAtt;
    protected global::System.Web.UI.WebControls.Literal Fans;
    protected global::System.Web.UI.WebControls.Literal liHfFans;
    protected global::System.Web.UI.WebControls.Literal Allnum;
    protected global::System.Web.UI.WebControls.Literal liMicb;
    protected global::System.Web.UI.WebControls.ImageButton ibSearch;
    protected global::System.Web.UI.WebControls.TextBox sear_input;
    protected global::System.Web.UI.WebControls.Repeater Repeater4;
    protected global::System.Web.UI.WebControls.Repeater repTheme;
    protected global::System.Web.UI.WebControls.Repeater Repeater5;
    protected global::System.Web.UI.WebControls.Literal liSite;
    protected global::System.Web.UI.WebControls.Literal logtxt;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl SearLi;
    protected global::System.Web.UI.HtmlControls.HtmlInputText searchKey;
    protected global::System.Web.UI.WebControls.Button btnsearch;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl noContent;
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Topic;
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl friend;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageList;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
