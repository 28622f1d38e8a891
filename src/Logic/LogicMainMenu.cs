/*
 * Keeps one language setting in a lazily created singleton. It starts as CHS, changes only through
 * the pLanguageType setter, and is never stored here, so every new run starts at CHS again.
 */
namespace Logic
{
    public enum ELangType
    {
        CHS,
        CHT,
        ENG,
    }

    /// <summary>
    /// Main-menu settings the race reads: the language, which picks the captions' sprites.
    /// </summary>
    public class LogicMainMenu
    {
        private static LogicMainMenu mInstance;
        public static LogicMainMenu instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new LogicMainMenu();
                }
                return mInstance;
            }
        }

        private ELangType mLanguageType = ELangType.CHS;
        public ELangType pLanguageType
        {
            get { return mLanguageType; }
            set { mLanguageType = value; }
        }
    }
}
