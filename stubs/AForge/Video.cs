// Stand-in for AForge.Video: the frame and finish events a video source raises.
// Reads no input of its own (see StandInCamera.cs for the camera's input).
using System;
using System.Drawing;

namespace AForge.Video
{
    /// <summary>Why a video source stopped.</summary>
    public enum ReasonToFinishPlaying
    {
        EndOfStreamReached,
        StoppedByUser,
        DeviceLost,
        VideoSourceError
    }

    /// <summary>One new frame; the source disposes <see cref="Frame"/> once the handlers return.</summary>
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public delegate void PlayingFinishedEventHandler(object sender, ReasonToFinishPlaying reason);
}
