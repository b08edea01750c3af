/*
 * Lays out children as flat cards in a pseudo-3D space: each child carries attached ClientX,
 * ClientY and ClientZ coordinates, and the panel's own X, Y and Z act as a camera position.
 * Changing the camera invalidates arrangement, and ArrangeOverride then projects each child
 * relative to the camera. It centres the child in the panel, shifts it by a depth-scaled offset
 * and replaces its RenderTransform with a scale that grows as the child nears the camera. Each
 * child's first-seen RenderTransform is stored so every pass rebuilds the scale from that
 * transform instead of from the previous pass's result. SetViewPort turns a point in panel
 * coordinates into a camera X and Y.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace AlveVo.CustomControls
{
    public class ViewPanel3D : Panel
    {
        public ViewPanel3D()
        {
        }

        #region DependencyProperty
        /// <summary>
        /// Attached horizontal position of a child, compared against the camera X, so a child whose
        /// ClientX equals X sits on the panel's horizontal centre.
        /// </summary>
        public static readonly DependencyProperty ClientXProperty = DependencyProperty.RegisterAttached("ClientX",
            typeof(double), typeof(ViewPanel3D), null);

        public static readonly DependencyProperty ClientYProperty = DependencyProperty.RegisterAttached("ClientY",
            typeof(double), typeof(ViewPanel3D), null);

        /// <summary>
        /// Depth is an int, unlike X and Y; it is also written into the child's Canvas.ZIndex, so
        /// children with larger depth draw over those with smaller depth.
        /// </summary>
        public static readonly DependencyProperty ClientZProperty = DependencyProperty.RegisterAttached("ClientZ",
            typeof(int), typeof(ViewPanel3D), null);

        /// <summary>
        /// Camera coordinates; all three share OnCameraPositionChanged, so setting or animating any
        /// of them re-runs ArrangeOverride.
        /// </summary>
        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(double),
            typeof(ViewPanel3D), new PropertyMetadata(OnCameraPositionChanged));

        public static readonly DependencyProperty ZProperty = DependencyProperty.Register("Z", typeof(double),
            typeof(ViewPanel3D), new PropertyMetadata(OnCameraPositionChanged));

        public static readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(double),
            typeof(ViewPanel3D), new PropertyMetadata(OnCameraPositionChanged));

        #endregion

        #region Public

        public static double GetClientX(DependencyObject DepObj)
        {
            return (double)DepObj.GetValue(ClientXProperty);
        }

        public static void SetClientX(DependencyObject DepObj, double Value)
        {
            DepObj.SetValue(ClientXProperty, Value);
        }

        public static double GetClientY(DependencyObject DepObj)
        {
            return (double)DepObj.GetValue(ClientYProperty);
        }

        public static void SetClientY(DependencyObject DepObj, double Value)
        {
            DepObj.SetValue(ClientYProperty, Value);
        }

        public static int GetClientZ(DependencyObject DepObj)
        {
            return (int)DepObj.GetValue(ClientZProperty);
        }

        public static void SetClientZ(DependencyObject DepObj, int Value)
        {
            DepObj.SetValue(ClientZProperty, Value);
        }

        public double X { get { return (double)GetValue(XProperty); } set { SetValue(XProperty, value); } }
        public double Y { get { return (double)GetValue(YProperty); } set { SetValue(YProperty, value); } }
        public double Z { get { return (double)GetValue(ZProperty); } set { SetValue(ZProperty, value); } }

        #endregion

        #region Private

        /// <summary>
        /// Keyed by child, holds the RenderTransform the child had when first arranged; an entry is
        /// added only if none exists, so later passes keep reading that transform rather than the
        /// MatrixTransform or ScaleTransform the panel itself assigned.
        /// </summary>
        private Dictionary<UIElement, Transform> _originalTransforms =
            new Dictionary<UIElement, Transform>();



        protected override Size MeasureOverride(Size constraint)
        {
            // Children are measured with unbounded space so DesiredSize reports their natural
            // size, which ArrangeOverride uses for centring and for the arrange rectangle; the
            // panel itself reports an empty size.
            Size availableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

            foreach (UIElement Child in this.Children)
            {
                if (Child != null)
                {
                    Child.Measure(availableSize);
                }
            }
            return new Size();
        }

        protected override Size ArrangeOverride(Size FinalSize)
        {
            foreach (UIElement Child in this.Children)
            {
                Point Offset = new Point();
                if (Child == null) { continue; }
                // Horizontal and vertical positions are taken relative to the camera; depth stays
                // absolute and is compared with Z below.
                double UX = GetClientX(Child) - X;
                double UY = GetClientY(Child) - Y;
                int UZ = GetClientZ(Child);
                if (!_originalTransforms.ContainsKey(Child))
                {
                    _originalTransforms.Add(Child, Child.RenderTransform);
                }
                // Only children strictly behind the camera are placed, so Math.Abs(Z - UZ) is
                // always positive and DesignTimeScale never divides by zero.
                if (UZ < Z)
                {
                    MatrixTransform mtNew = new MatrixTransform();
                    // Worked example: Z = 600 and UZ = 300 give a distance of 300, so DistortScale
                    // = 300 / 600 = 0.5 and DesignTimeScale = 300 / 300 = 1; a child with UX = 100
                    // is placed 50 units right of centre at its design size. As the child nears
                    // the camera the offset factor tends to 1 while the render scale grows without
                    // bound.
                    double DistortScale = 300 / (300 + (Math.Abs(Z - UZ)));
                    double DesignTimeScale = 300 / (Math.Abs(Z - UZ));
                    Offset.X = (FinalSize.Width / 2 - Child.DesiredSize.Width / 2) + (UX * DistortScale);
                    // Y is subtracted because screen Y grows downwards, so a child above the
                    // camera (positive UY) is drawn above the centre.
                    Offset.Y = (FinalSize.Height / 2 - Child.DesiredSize.Height / 2) - (UY * DistortScale);
                    Child.SetValue(Canvas.ZIndexProperty, UZ);
                    // Scaling about the centre keeps the resized child centred on its arranged
                    // position.
                    Child.RenderTransformOrigin = new Point(0.5, 0.5);
                    // Only M11 and M22 are replaced, so the off-diagonal terms and offsets of the
                    // original transform carry over into the new matrix.
                    MatrixTransform mtOld = GetMatrixtransform(_originalTransforms[Child]);
                    Matrix newMatrix = mtOld.Matrix;
                    newMatrix.M11 = DesignTimeScale;
                    newMatrix.M22 = DesignTimeScale;
                    mtNew.Matrix = newMatrix;
                    Child.RenderTransform = mtNew;
                    Child.Arrange(new Rect(Offset, new Point(Offset.X + Child.DesiredSize.Width, Offset.Y + Child.DesiredSize.Height)));
                }
                else
                {
                    // Children level with or in front of the camera are hidden by a zero scale and
                    // are not arranged in this pass.
                    ScaleTransform sfNew = new ScaleTransform();
                    sfNew.ScaleX = 0;
                    sfNew.ScaleY = 0;
                    Child.RenderTransform = sfNew;
                }



            }
            return FinalSize;
        }

        /// <summary>
        /// Converts a transform into one MatrixTransform by matching its runtime type name;
        /// unlisted types fall back to identity. A MatrixTransform input is returned as the same
        /// instance, not a new one.
        /// </summary>
        private MatrixTransform GetMatrixtransform(Transform InputTransform)
        {
            MatrixTransform mt = new MatrixTransform();
            switch (InputTransform.GetType().ToString())
            {
                case ("System.Windows.Media.ScaleTransform") :
                    ScaleTransform st = (InputTransform as ScaleTransform);
                    mt.Matrix = new Matrix(st.ScaleX, 0, 0, st.ScaleY, 0, 0);
                    break;

                case ("System.Windows.Media.RotateTransform") :
                    double alpha = (InputTransform as RotateTransform).Angle * Math.PI / 180;
                    // The angle is converted from degrees to radians; this is the standard
                    // rotation about the origin, so 90 degrees gives the matrix (0, 1, -1, 0).
                    mt.Matrix = new Matrix(Math.Cos(alpha), Math.Sin(alpha), -Math.Sin(alpha), Math.Cos(alpha), 0, 0);
                    break;

                case ("System.Windows.Media.TranslateTransform") :
                    TranslateTransform tst = (InputTransform as TranslateTransform);
                    mt.Matrix = new Matrix(1, 0, 0, 1, tst.X, tst.Y);
                    break;

                case ("System.Windows.Media.MatrixTransform") :
                    mt = (InputTransform as MatrixTransform);
                    break;

                case ("System.Windows.Media.TransformGroup") :
                    TransformGroup tgs = (InputTransform as TransformGroup);
                    Matrix m = Matrix.Identity;
                    // Children are folded in order as m times m2 in row-vector form, so the first
                    // child in the group is applied first, as a TransformGroup composes; nested
                    // groups are handled by recursion.
                    for (int i = 0; i < tgs.Children.Count; i++)
                    {
                        Matrix m2 = GetMatrixtransform(tgs.Children[i]).Matrix;
                        m = new Matrix(m.M11 * m2.M11 + m.M12 * m2.M21, m.M11 * m2.M12 + m.M12 * m2.M22,
                            m.M21 * m2.M11 + m.M22 * m2.M21, m.M21 * m2.M12 + m.M22 * m2.M22,
                            m.OffsetX * m2.M11 + m.OffsetY * m2.M21 + m2.OffsetX,
                            m.OffsetX * m2.M12 + m.OffsetY * m2.M22 + m2.OffsetY);
                    }
                    mt.Matrix = m;
                    break;

                default :
                    mt.Matrix = Matrix.Identity;
                    break;
            }
            return mt;
        }

        /// <summary>
        /// InvalidateArrange alone suffices because MeasureOverride never reads X, Y or Z, so a
        /// camera move changes only positions and scales.
        /// </summary>
        private static void OnCameraPositionChanged(DependencyObject DepObj, DependencyPropertyChangedEventArgs e)
        {
            (DepObj as ViewPanel3D).InvalidateArrange();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Maps a point in the panel to a camera position relative to the panel centre; for an
        /// 800-wide panel, InputX = 500 gives X = -100, so a child at ClientX 0 gets UX = 100 and
        /// shifts right. X is negated and Y is not, which pairs with the Y subtraction in
        /// ArrangeOverride so content moves toward the point on both axes.
        /// </summary>
        public void SetViewPort(double InputX, double InputY)
        {
            this.X = -1 * (InputX - this.ActualWidth / 2);
            this.Y = (InputY - this.ActualHeight / 2);
        }


        #endregion
    }
}
