/*
 * Declares a serializable, COM-visible exception. Inside ToolbarLib, the unqualified name resolves
 * here, not to System's.
 */
namespace ToolbarLib {
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// EInvalidOp: Invalid operation.
	/// </summary>
	[Serializable, ComVisible(true)]
    public class InvalidOperationException : SystemException {
        public InvalidOperationException(){}
	}
}
