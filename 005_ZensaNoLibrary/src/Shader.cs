using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace ZensaNoLibrary
{
    /// <summary>
    /// Holds content and puts a pixel-shader effect on it by name: "Ripples", "Grey" or "Lighter";
    /// any other name takes the effect off.
    /// </summary>
    public class Shader : ContentControl
    {
        public string SetEffect
        {
            set
            {
                UIElement Target = Content as UIElement;
                switch (value)
                {
                    case "Ripples":
                    case "Grey":
                    case "Lighter":
                        Target.Effect = new PixelShaderEffect(value);
                        break;
                    default:
                        Target.Effect = null;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A shader effect whose compiled pixel shader is the library resource Shaders/NAME.ps.
    /// </summary>
    public class PixelShaderEffect : ShaderEffect
    {
        public PixelShaderEffect(string Name)
        {
            PixelShader = new PixelShader();
            PixelShader.UriSource = new Uri("/ZensaNoLibrary;component/Shaders/" + Name + ".ps", UriKind.Relative);
        }
    }
}
