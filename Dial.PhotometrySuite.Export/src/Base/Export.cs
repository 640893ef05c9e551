/*
 * Provides the shared export plumbing. Each public entry point stores the data, opens a
 * StreamWriter over memory or a file, and calls the overridable WriteData, which derived writers
 * fill line by line through WriteRow. Data and DataWriter are reset on every call and shared by
 * these methods, so one instance runs one export at a time.
 */
using Dial.PhotometrySuite.ErrorHandling.Public;
using Dial.PhotometrySuite.Core.Public;
using System.IO;
using System.Text;

namespace Dial.PhotometrySuite.Export.Base
{
    internal class Export : Public.IExport
    {
        protected int RowCounter { get; }
        protected string LineContent { get; }
        protected IPhotometryData Data { get; private set; }
        protected StreamWriter DataWriter { get; private set; }

        public Export()
        {
            RowCounter = 0;
            LineContent = null;
        }

        public byte[] ExportAsByteArray(IPhotometryData data, Encoding encoding)
        {
            Data = data;
            byte[] byteArray;
            
            using (MemoryStream memory = new MemoryStream())
            {
                // Disposing the writer flushes its buffer into memory, so ToArray has to come
                // after this block or trailing text would be missing.
                using (DataWriter = new StreamWriter(memory, encoding))
                {
                    WriteData();
                }

                byteArray = memory.ToArray();
            }

            return byteArray;
        }

        public string ExportAsText(IPhotometryData data, Encoding encoding)
        {
            var content = ExportAsByteArray(data, encoding);
            return encoding.GetString(content, 0, content.Length);
        }

        public bool ExportAsFile(IPhotometryData data, string filepath, Encoding encoding)
        {
            Data = data;
            using (DataWriter = new StreamWriter(filepath, false, encoding))
            {
                WriteData();
            }

            return true;
        }

        protected virtual void WriteData()
        {

        }

        /// <summary>
        /// The row is counted before the null check, so with RowCounter 0 an error names the
        /// failing 1-based row. On null content the error goes to the message handler and nothing
        /// is written.
        /// </summary>
        protected bool WriteRow(ref int lineNumber, string lineContent, string description=null, bool numberIterator=true)
        {
            if (numberIterator)
            {
                lineNumber++;
            }

            if (lineContent is null)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, new ParsingError(lineNumber, string.Empty, description)));
                return false;
            }

            DataWriter.WriteLine(lineContent);
            return true;
        }
    }
}
