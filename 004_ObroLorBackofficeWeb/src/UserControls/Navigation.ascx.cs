using System;
using System.Web.UI;

namespace ObroLor.Backoffice.Web.UserControls
{
    public partial class Navigation : UserControl
    {
    }
}
