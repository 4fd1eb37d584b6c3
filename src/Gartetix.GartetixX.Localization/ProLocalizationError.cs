namespace Gartetix.GartetixX.Localization;

/// <summary>
/// Anchor of the error texts (ProLocalizationError.resx) for <see cref="ProLocalization.resManError"/>.
/// </summary>
internal static class ProLocalizationError
{
}
