/*
 * Wraps one log4net logger behind a lazily created shared instance; each method forwards a message
 * to the logger at the matching level.
 */
using System.Reflection;
using log4net;

namespace Plugin.LoggerTool
{
    public sealed class LoggerTool
    {
        #region 字段
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock after creation, and the inner
        /// test stops two threads that both passed the outer test from each building an instance.
        /// </summary>
        public static LoggerTool Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new LoggerTool();
                        }
                    }
                }
                return instance;
            }
        }

        private static LoggerTool instance = null;

        private static readonly object locker = new object();
        #endregion 字段

        private ILog Logger;

        #region 构造
        public LoggerTool()
        {
            // The logger is named after the LoggerTool type itself, so every message goes under
            // that one logger name, whatever class made the call.
            this.Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }
        #endregion 构造

        #region LogOut
        public void Debug(string mesg)
        {
            this.Logger.Debug(mesg);
        }

        public void Error(string mesg)
        {
            this.Logger.Error(mesg);
        }

        public void Fatal(string mesg)
        {
            this.Logger.Fatal(mesg);
        }

        public void Info(string mesg)
        {
            this.Logger.Info(mesg);
        }

        public void Warn(string mesg)
        {
            this.Logger.Warn(mesg);
        }
        #endregion
    }
}
