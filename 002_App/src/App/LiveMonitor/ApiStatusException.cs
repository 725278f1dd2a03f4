/*
 * Exception that carries a numeric status code, both stored in Status and appended to a localized
 * prefix in its message.
 */
using System;
using Localization;

namespace App.LiveMonitor
{
	public sealed class ApiStatusException : Exception
	{
		public int Status;

		public ApiStatusException(int status)
			: base(string.Concat(StringTable.StatusPrefix(), status))
		{
			Status = status;
		}
	}
}
