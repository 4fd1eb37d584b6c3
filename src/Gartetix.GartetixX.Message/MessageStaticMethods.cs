namespace Gartetix.GartetixX.Message;

/// <summary>
/// Helpers of the main application's message forms; this module only imports it (using static).
/// </summary>
public static class MessageStaticMethods
{
}
