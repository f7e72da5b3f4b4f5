/*
 * Stopwatch and countdown built on System.Timers.Timer. The timer's Interval only paces its ticks,
 * while elapsed time is measured with DateTime.Now. elapsedTime holds the milliseconds banked at
 * pauses, and while running the segment since startTime is added on top. A non-zero countDownTime
 * is compared against that total. StartTimer begins from zero, PauseTimer banks the current
 * segment and ResumeTimer opens a new one.
 */
using System;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    class MyTimer : Timer
    {
        DateTime startTime;
        bool running;
        int countDownTime;
        int elapsedTime;
        public MyTimer(double intervalMilliseconds = 100, int _countDownTime = 0, int _elapsedTime = 0)
        {
            Interval = intervalMilliseconds;
            countDownTime = _countDownTime;
            elapsedTime = _elapsedTime;
        }
        public bool IsCountDownTimerOver()
        {
            // A countdown of 0 means none is set, so it counts as already over. For example, a
            // 5000 ms countdown with 4200 ms elapsed leaves 800, so it is not over yet.
            if (countDownTime == 0)
            {
                return true;
            }
            else
            {
                // Paused time does not count, as in GetElapsedTimeInMilliseconds.
                return countDownTime - GetElapsedTimeInMilliseconds() <= 0;
            }
        }
        public int GetElapsedTimeInMilliseconds()
        {
            if (running)
            {
                return (int)(DateTime.Now - startTime).TotalMilliseconds + elapsedTime;               
            }
            else
            {
                return elapsedTime;
            }
        }
        public int GetElapsedTimeInSeconds()
        {
            return GetElapsedTimeInMilliseconds() / 1000;
        }
        public string GetStringElapsedTimeInHoursMinutesSeconds()
        {
            TimeSpan ts = new TimeSpan();
            // Hours is only the hours component (0 to 23), so whole days are dropped. For example,
            // 3,725,000 ms gives 01:02:05, and 125,000 ms gives 02:05 with no hours part.
            ts += new TimeSpan(0, 0, 0, 0, GetElapsedTimeInMilliseconds());

            if (ts.Hours == 0)
            {
                return String.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
            }
            else
            {
                return String.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
            }
        }
        public string GetStringElapsedTimeInSeconds()
        {
            return Math.Floor(GetElapsedTimeInMilliseconds() / 1000d).ToString();
        }
        public string GetStringElapsedTimeInSecondsMilliseconds()
        {
            // For example, 12,345 ms gives "12.345", and the tenths variant below gives "12.3".
            return Math.Floor(GetElapsedTimeInMilliseconds() / 1000d) + "." + String.Format("{0:000}", GetElapsedTimeInMilliseconds() % 1000);
        }
        public string GetStringElapsedTimeInSecondsTenth()
        {
            return Math.Floor(GetElapsedTimeInMilliseconds() / 1000d) + "." + String.Format("{0:0}", Math.Floor(GetElapsedTimeInMilliseconds() % 1000d / 100d));
        }
        public void IncreaseElapsedTimeInSeconds(int seconds)
        {
            elapsedTime = elapsedTime + seconds * 1000;
        }
        public void PauseTimer()
        {
            // The running segment must be banked while running is still true. A second pause adds
            // nothing, because running is already false by then.
            SetElapsedTime();
            Stop();
            running = false;
        }
        public void ResumeTimer()
        {
            // elapsedTime is kept, so counting continues from the paused total.
            startTime = DateTime.Now;
            running = true;
            Start();
        }
        private void SetElapsedTime()
        {
            if(running)
            {
                elapsedTime = (int)(DateTime.Now - startTime).TotalMilliseconds + elapsedTime;
            }
        }
        public void StartTimer()
        {
            // Any elapsed time given to the constructor or added before starting is discarded.
            elapsedTime = 0;
            startTime = DateTime.Now;
            running = true;
            Start();
        }
        public void StopTimer()
        {
            PauseTimer();
        }
        public void SetCountDownTimerInMilliseconds(int _countDownTime)
        {
            countDownTime = _countDownTime;
        }
        public void SetCountDownTimerInSeconds(int _countDownTime)
        {
            countDownTime = _countDownTime * 1000;
        }
        public void SetElapsedTimeInMilliseconds(int milliseconds)
        {
            // The value is added to the total rather than replacing it, as in
            // IncreaseElapsedTimeInSeconds.
            elapsedTime += milliseconds;
        }
    }
   
}
