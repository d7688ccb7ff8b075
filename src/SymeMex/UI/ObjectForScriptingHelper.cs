using System;
using System.Linq; 
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace SymeMex.UI
{
    /// <summary>
    /// Object assigned to Window.external property of WebBrowserControl and
    /// can be refered from JavaScript
    /// </summary>
    /// <remarks>
    /// Should have the ComVisible(true) attribute attached. If not, we'll
    /// get run-time error "Automation server can't create object" when calling
    /// from JavaScript
    /// </remarks>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ObjectForScriptingHelper
    {
        /// <summary>
        /// The survey screen that click and page-change calls from page script are passed to.
        /// </summary>
        private SurveyUI mExternalWPF = null;
		
        public ObjectForScriptingHelper(SurveyUI surveyScreen)
        {
            this.mExternalWPF = surveyScreen;
        }
		
        /// <summary>
        /// An empty string is returned so the script call always receives a string.
        /// </summary>
        public string MediaClick(string id)
        {
			mExternalWPF.HandleClick(id);
            return "";
        }

        public string HTMLVarAdjust(string html)
        {
            return SolvaTix.Utils.Locator.Survey.DoHTMLVarAdjust(html);
        }

        public string PageAdjust(string html)
        {
            return SolvaTix.Utils.Locator.Survey.DoPageAdjust(html);
        }

        /// <summary>
        /// Each page change restarts the survey's timer. OnPageOne is true only for exactly "1", so
        /// "01" or " 1" do not count. The page number is returned unchanged.
        /// </summary>
        public string PageHasChanged(string pageNum)
        {
            mExternalWPF.ResetStartTime();
            SolvaTix.Utils.Locator.Survey.OnPageOne = pageNum == "1";

            return pageNum;
        }
    }
}
