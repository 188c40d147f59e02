// Stand-in for the pendant's exception helpers, which are the maker's and can't be had here:
// GeneralException carries the HResult its thrower sets, and ExceptionHelp wraps, rethrows or logs.
using System;

namespace DRAVEVIO.Robotics
{
	public class GeneralException : Exception
	{
		public GeneralException(string message, int hResult) : base(message)
		{
			HResult = hResult;
		}

		public GeneralException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public static class ExceptionHelp
	{
		/// <summary>
		/// Throws a GeneralException that wraps the error and names where it happened.
		/// </summary>
		public static void GenerateException(object source, string method, Exception e)
		{
			throw new GeneralException(string.Format("{0}.{1}: {2}", source, method, e.Message), e);
		}

		public static void ReThrowException(object source, string method, GeneralException e)
		{
			throw e;
		}

		/// <summary>
		/// Logs the error to the error output and returns.
		/// </summary>
		public static void HandleException(object source, string method, Exception e)
		{
			Console.Error.WriteLine("{0}.{1}: {2}", source, method, e);
		}
	}
}
