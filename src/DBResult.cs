/*
 * Mutable result holding a success flag and a message; SetErrorInfo and OK always overwrite both
 * fields together.
 */
namespace HcUtility.Comm
{
    /// <summary>
    /// 操作结果：是否成功及提示信息
    /// </summary>
    public class DBResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Chains through DBResult(true) to DBResult(true, ""), so a bare result starts as a
        /// success with an empty message until SetErrorInfo is called.
        /// </summary>
        public DBResult() : this(true) { }
        public DBResult(bool success) : this(success, "") { }
        public DBResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        /// <summary>
        /// 设为失败并记录错误信息
        /// </summary>
        public void SetErrorInfo(string message)
        {
            Success = false;
            Message = message;
        }

        /// <summary>
        /// 设为成功并记录提示信息
        /// </summary>
        public void OK(string message)
        {
            Success = true;
            Message = message;
        }
    }
}
