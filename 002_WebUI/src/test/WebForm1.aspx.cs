/*
 * Writes the same four request values as the root page, so the output shows how they differ for a
 * page inside the test folder.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace WebUI.test
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write(HttpUtility.HtmlEncode(Request.Url.AbsoluteUri)+"<br />" );
            // If the application root is /WebUI, Path reads /WebUI/test/WebForm1.aspx here, while
            // ApplicationPath stays /WebUI.
            Response.Write(HttpUtility.HtmlEncode(Request.Path)+"<br/>");
            Response.Write(HttpUtility.HtmlEncode(Request.Url.Host)+"<br/>");
            Response.Write(HttpUtility.HtmlEncode(Request.ApplicationPath));
        }
    }
}
