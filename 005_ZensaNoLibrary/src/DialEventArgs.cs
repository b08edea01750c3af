/*
 * Carries a dial's angle as event data, fixed at construction and exposed read-only.
 */
using System;

namespace ZensaNoLibrary
{
    public class DialEventArgs : EventArgs
    {
        private double angle = 0.0;

        public DialEventArgs(double _Angle)
        {
            angle = _Angle;
        }

        public double Angle { get{ return angle; } }
    }
}
