using System.Windows.Browser;

namespace ZensaNoLibrary
{
    /// <summary>
    /// Keeps the browser's history for a plug-in: each page added is a bookmark in the address, and
    /// the page script watches the address so that back and forward call the scriptable object's
    /// iNotify with the page name, which it also shows in the div.
    /// </summary>
    public class BrowserHistoryManager
    {
        public BrowserHistoryManager(string DivId, string PluginId, string ScriptableName)
        {
            DOMTools.InsertECMAScript(
                "(function () {\n" +
                "  var last = location.hash;\n" +
                "  window.setInterval(function () {\n" +
                "    if (location.hash == last) return;\n" +
                "    last = location.hash;\n" +
                "    var name = last.substring(1);\n" +
                "    var div = document.getElementById('" + DivId + "');\n" +
                "    if (div) div.innerHTML = name;\n" +
                "    document.getElementById('" + PluginId + "').Content." + ScriptableName + ".iNotify(name);\n" +
                "  }, 200);\n" +
                "})();");
        }

        public void AddPage(string PageName)
        {
            HtmlPage.Window.NavigateToBookmark(PageName);
        }
    }
}
