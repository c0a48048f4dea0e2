using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Lucene.Account
{
    public partial class ChangePassword : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        // Mono's ChangePassword control shows its success view instead of going to SuccessPageUrl.
        protected void ChangeUserPassword_ChangedPassword(object sender, EventArgs e)
        {
            // Sends the browser to SuccessPageUrl; Response.Redirect ends the current request
            // here.
            Response.Redirect(ChangeUserPassword.SuccessPageUrl);
        }
    }
}
