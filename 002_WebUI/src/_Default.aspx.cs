/*
 * On every load, writes the request's full URL, path, host and application root as HTML-encoded
 * text ahead of the page's own markup, one value per line.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace WebUI
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write(HttpUtility.HtmlEncode(Request.Url.AbsoluteUri)+"<br />" );
            Response.Write(HttpUtility.HtmlEncode(Request.Path)+"<br/>");
            Response.Write(HttpUtility.HtmlEncode(Request.Url.Host)+"<br/>");
            // The last value gets no trailing break.
            Response.Write(HttpUtility.HtmlEncode(Request.ApplicationPath));
        }
    }
}
