/// <summary>
/// How much the game logs: each level lets through itself and the levels above it; Removed logs nothing.
/// </summary>
public enum LogLevel {
	Info,
	Warning,
	Error,
	Removed
}
