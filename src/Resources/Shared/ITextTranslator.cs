/*
 * Declares the contract for text translators: translating text between cultures, checking whether
 * a source and destination culture can be handled, and selecting a handler by service type.
 */
namespace GarreLix.Resources.Shared
{
    public interface ITextTranslator
    {
        string Translate(string Source, string From, string To);
        bool CanHandle(string SrcCulture, string DestCulture, out int index);
        ITextTranslator GetHandler(TranslationServices type);
        string Translate(string Source, int iLangPair);
        TranslatorInfo [] GetOptions();
    }

    /// <summary>
    /// Serializable attribute lets translator option records be stored or passed through .NET
    /// binary serialization.
    /// </summary>
    [System.Serializable]
    public class TranslatorInfo
    {
    }
}
