using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Simon
{
    /// <summary>
    /// The Simon game: each round adds one random pad to the sequence and lights the whole sequence,
    /// one pad at a time; the player then clicks the pads in that order. A wrong pad ends the game
    /// and shows the rounds completed.
    /// </summary>
    public partial class SimonGame : UserControl
    {
        private const double Dim = 0.4;
        private Random _Random = new Random();
        private List<Rectangle> _Pads;
        private List<int> _Sequence = new List<int>();
        private DispatcherTimer _Timer = new DispatcherTimer();
        private int _Step;
        private int _Answered;
        private bool _PlayersTurn = false;

        public SimonGame()
        {
            InitializeComponent();
            _Pads = new List<Rectangle> { GreenPad, RedPad, YellowPad, BluePad };
            // Each pad stays lit for one tick and dark for the next, so a pad repeated in the
            // sequence still shows as two lights.
            _Timer.Interval = TimeSpan.FromMilliseconds(400);
            _Timer.Tick += new EventHandler(Timer_Tick);
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            _Sequence.Clear();
            NextRound();
        }

        private void NextRound()
        {
            _Sequence.Add(_Random.Next(_Pads.Count));
            _PlayersTurn = false;
            _Step = 0;
            Status.Text = "Round " + _Sequence.Count + ": watch";
            _Timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            foreach (Rectangle Pad in _Pads)
            {
                Pad.Opacity = Dim;
            }
            if (_Step == _Sequence.Count * 2)
            {
                _Timer.Stop();
                _Answered = 0;
                _PlayersTurn = true;
                Status.Text = "Round " + _Sequence.Count + ": your turn";
                return;
            }
            if (_Step % 2 == 0)
            {
                _Pads[_Sequence[_Step / 2]].Opacity = 1;
            }
            _Step++;
        }

        private void Pad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_PlayersTurn)
            {
                return;
            }
            if (_Pads.IndexOf((Rectangle)sender) != _Sequence[_Answered])
            {
                _PlayersTurn = false;
                Status.Text = "Game over: " + (_Sequence.Count - 1) + " rounds completed";
                return;
            }
            _Answered++;
            if (_Answered == _Sequence.Count)
            {
                NextRound();
            }
        }
    }
}
