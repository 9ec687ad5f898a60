/*
 * Carries one log row for display: time stamp, level, source class and message. The constructor
 * parameter is written @class because class is a C# keyword.
 */
using System;

namespace BelnoVia.Dto
{
    public class LogViewItemDto
    {
        public DateTime Timestamp { get; set; }
        public string Level { get; set; }
        public string Class { get; set; }
        public string Message { get; set; }

        public LogViewItemDto(DateTime timestamp, string level, string @class, string message)
        {
            Timestamp = timestamp;
            Level = level;
            Class = @class;
            Message = message;
        }
    }
}
