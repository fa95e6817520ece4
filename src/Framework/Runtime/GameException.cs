/*
 * The exception the framework's own checks throw, carrying only a message.
 */
using System;

namespace Framework.Runtime
{
    public class GameException : Exception
    {
        public GameException(string message) : base(message)
        {
        }
    }
}
