using Analytics;

/// <summary>
/// Runs coroutines for classes that are not components, such as TelreTiaView and SocketConnect.
/// </summary>
public class GlobalCoroutine : MonoSingleton<GlobalCoroutine>
{
}
