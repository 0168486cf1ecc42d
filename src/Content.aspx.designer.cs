public partial class Weibo_Content {
    
    /// <summary>
    /// txtContent 控件。
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl txtContent;
    
    /// <summary>
    /// video_txt 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox video_txt;
    
    /// <summary>
    /// Button3 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Button Button3;
    
    /// <summary>
    /// musictxt 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox musictxt;
    
    /// <summary>
    /// Button4 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Button Button4;
    
    /// <summary>
    /// userface 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Image userface;
    
    /// <summary>
    /// lblName 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal lblName;
    
    /// <summary>
    /// lblAddress 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal lblAddress;
    
    /// <summary>
    /// Attention 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal Attention;
    
    /// <summary>
    /// Fans 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal Fans;
    
    /// <summary>
    /// Allnum 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal Allnum;
    
    /// <summary>
    /// ibSearch 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.ImageButton ibSearch;
    
    /// <summary>
    /// sear_input 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox sear_input;
    
    /// <summary>
    /// Repeater2 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Repeater Repeater2;
    
    /// <summary>
    /// repTheme 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Repeater repTheme;
    
    /// <summary>
    /// Repeater3 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Repeater Repeater3;
    
    /// <summary>
    /// liSite 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal liSite;
    
    /// <summary>
    /// logtxt 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal logtxt;
    
    /// <summary>
    /// txt_Content 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox txt_Content;
    
    /// <summary>
    /// txtimages 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField txtimages;
    
    /// <summary>
    /// txtmusic 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField txtmusic;
    
    /// <summary>
    /// txtvidio 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.HiddenField txtvidio;
    
    /// <summary>
    /// Button1 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Button Button1;
    
    /// <summary>
    /// repeateTheme 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Repeater repeateTheme;
    
    /// <summary>
    /// Repeater1 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Repeater Repeater1;
    
    /// <summary>
    /// PageList 控件。
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageList;
    
    /// <summary>
    /// licom 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal licom;
    
    /// <summary>
    /// Literal1 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal Literal1;
    
    /// <summary>
    /// liLetter 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal liLetter;
    
    /// <summary>
    /// Literal2 控件。
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal Literal2;
    
    /// <summary>
    /// form1 控件。
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
