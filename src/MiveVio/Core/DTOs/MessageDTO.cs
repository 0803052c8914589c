/*
 * Result envelope pairing a status code with a text message; the static factories build one per
 * status, and Success() reports whether the result counts as executed.
 */
namespace MiveVio.Core.DTOs
{
    public class MessageDTO
    {
        #region Propriedades

        public enStatusMessage Status { get; set; }

        public string Message { get; set; }

        #endregion Propriedades

        #region Métodos

        /// <summary>
        /// True only for Executed; Blocked, Error and the default status 0 from a bare new
        /// MessageDTO() all count as not successful.
        /// </summary>
        public bool Success()
        {
            return Status == enStatusMessage.Executed;
        }

        public static MessageDTO Error(string msg) { return new MessageDTO() { Status = enStatusMessage.Error, Message = msg }; }

        public static MessageDTO Blocked(string msg) { return new MessageDTO() { Status = enStatusMessage.Blocked, Message = msg }; }

        /// <summary>
        /// The message defaults to an empty string, not null.
        /// </summary>
        public static MessageDTO Executed(string msg = "") { return new MessageDTO() { Status = enStatusMessage.Executed, Message = msg }; }

        #endregion Métodos
    }

    public enum enStatusMessage
    {
        Executed = 1,
        Blocked = 2,
        Error = 3
    }
}
