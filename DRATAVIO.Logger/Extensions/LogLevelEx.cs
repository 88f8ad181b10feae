namespace DRATAVIO.Logger.Extensions
{
	/// <summary>
	/// Extends <see cref="LogLevel"/> with additional functionality.
	/// </summary>
	public static class LogLevelEx
	{
		/// <summary>
		/// Returns a <see cref="LogLevelFlag"/>-object having the flag represented by the specified <see cref="LogLevel"/>-object
		/// active.
		/// </summary>
		/// <param name="level"><see cref="LogLevel"/>-object, the flag represents.</param>
		/// <returns>A flag having the bit representing the specified <see cref="LogLevel"/>-object set.</returns>
		public static LogLevelFlag AsFlag (this LogLevel level)
		{
			// Maps an ordinal LogLevel (0..5) to its bit, e.g. Warning (3) becomes 8 (1 << 3).
			switch (level)
			{
				case LogLevel.Trace:
					return LogLevelFlag.Trace;
				case LogLevel.Debug:
					return LogLevelFlag.Debug;
				case LogLevel.Info:
					return LogLevelFlag.Info;
				case LogLevel.Warning:
					return LogLevelFlag.Warning;
				case LogLevel.Error:
					return LogLevelFlag.Error;
				case LogLevel.Fatal:
					return LogLevelFlag.Fatal;
				default:
					// Values outside the defined levels map to Void (0), which matches no mask.
					return LogLevelFlag.Void;
			}
		}
	}
}
