namespace ZensaNoLibrary
{
    /// <summary>
    /// Puts in the page script that turns the browser's wheel over the plug-in element into calls of
    /// the two scriptable members, each given the pointer's x and y and the wheel's delta.
    /// </summary>
    public class MouseWheel
    {
        public MouseWheel(string PluginId, string UpCallback, string DownCallback)
        {
            DOMTools.InsertECMAScript(
                "(function () {\n" +
                "  var plugin = document.getElementById('" + PluginId + "');\n" +
                "  function wheel(e) {\n" +
                "    e = e || window.event;\n" +
                "    var delta = e.wheelDelta ? e.wheelDelta : -e.detail * 40;\n" +
                "    if (delta > 0) plugin.Content." + UpCallback + "(e.clientX, e.clientY, delta);\n" +
                "    else plugin.Content." + DownCallback + "(e.clientX, e.clientY, delta);\n" +
                "    if (e.preventDefault) e.preventDefault();\n" +
                "    e.returnValue = false;\n" +
                "  }\n" +
                "  if (plugin.addEventListener) { plugin.addEventListener('DOMMouseScroll', wheel, false); plugin.addEventListener('mousewheel', wheel, false); }\n" +
                "  else plugin.attachEvent('onmousewheel', wheel);\n" +
                "})();");
        }
    }
}
