/*
 * Logger contract: a string or exception message recorded with a MessageType severity numbered 1
 * to 5.
 */
using System;

namespace Dalladex.AccessConnector.Base
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public abstract class LogBase
  {
    public enum MessageType { Info = 1, Failure = 2, Warning = 3, Error = 4, Debug = 5 };


    public abstract void RecordMessage(Exception message, MessageType severity);
    public abstract void RecordMessage(string message, MessageType severity);
  }
}
