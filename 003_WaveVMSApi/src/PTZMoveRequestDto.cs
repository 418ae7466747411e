/*
 * Request body for a PTZ move whose pan, tilt, zoom and focus are Double, unlike the Int32 axes of
 * the absolute request.
 */
using System;

namespace WaveVMSApi
{
    class PTZMoveRequestDto
    {
        public String api { get; set; }
        public Double pan { get; set; }  // -1..1
        public Double tilt { get; set; } // -1..1
        public Double zoom { get; set; } // -1..1
        public Double focus { get; set; }
    }
}
