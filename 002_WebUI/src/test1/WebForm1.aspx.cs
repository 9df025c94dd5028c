/*
 * Writes the same four HTML-encoded request values during Load, so they come before the form's
 * rendered markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace WebUI.test1
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // AbsoluteUri includes the scheme, host, port and any query string; encoding makes
            // characters like < and & in it show as text.
            Response.Write(HttpUtility.HtmlEncode(Request.Url.AbsoluteUri)+"<br />" );
            Response.Write(HttpUtility.HtmlEncode(Request.Path)+"<br/>");
            Response.Write(HttpUtility.HtmlEncode(Request.Url.Host)+"<br/>");
            Response.Write(HttpUtility.HtmlEncode(Request.ApplicationPath));
        }
    }
}
