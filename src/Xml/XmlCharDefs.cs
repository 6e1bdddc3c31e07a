/*
 * Classifies characters for XML names. A static constructor expands range tables into a flag array
 * with one entry per char value and one bit per category. The letter, digit, combining and
 * extender predicates then answer with a single array index. isXmlChar and isXmlWhitespace use
 * explicit numeric comparisons instead of the table. isXmlNameChar joins the four table categories
 * with four punctuation characters. The runtime fills the table before any of these members is
 * first used, so callers need no setup call.
 */
namespace DXMLBase.Xml
{
  /// <summary>
  /// No instance state exists; all data lives in charFlags, which is built once per process.
  /// </summary>
  public static class XmlCharDefs
  {
    public static bool isXmlChar(int c)
    {
      // The int parameter lets code points beyond the char range be tested. Examples: c = 0x0A is
      // below 0x20 but passes through isXmlWhitespace; c = 0x01 fails every test; c = 0xD800 falls
      // between the first and third ranges and returns false; c = 0x10000 passes only the last
      // range.
      return (c >= 0x20 && c <= 0xD7FF) ||
          isXmlWhitespace((char)c) ||
          (c >= 0xE000 && c <= 0xFFFD) ||
        (c >= 0x10000 && c <= 0x10FFFF);
    }

    public static bool isXmlWhitespace(char c)
    {
      // Only these four values count, so a value such as 0xA0 returns false.
      return (c == 0x20) || (c == 0x09) || (c == 0x0D) || (c == 0x0A);
    }

    public static bool isXmlLetter(char c) 
    {
      // charFlags has 0x10000 entries, one per possible char value, so indexing by any char stays
      // in bounds. A char with no flags set returns false.
      return ((charFlags[c] & IS_LETTER) != 0);
    }


    public static bool isXmlDigit(char c) 
    {
      // This uses the same table as isXmlLetter but tests a different bit. The bits are
      // independent, so one character can carry more than one category.
      return ((charFlags[c] & IS_DIGIT) != 0);
    }


    public static bool isXmlCombiningChar(char c) 
    {
      // This is the same single lookup, testing the combining-character bit.
      return ((charFlags[c] & IS_COMBINING_CHAR) != 0);
    }


    public static bool isXmlExtenderChar(char c) 
    {
      return ((charFlags[c] & IS_EXTENDER) != 0);
    }

    public static bool isXmlNameChar(char c) 
    {
      // The || chain stops at the first test that holds. Letters and digits are read from the flag
      // bits directly, the four punctuation characters are compared by value, and combining and
      // extender characters go through the helpers. For example, '-' returns true at its explicit
      // comparison, before the helpers are called.
      return (((charFlags[c] & IS_LETTER) != 0)         ||
            ((charFlags[c] & IS_DIGIT) != 0)          ||
            (c == '.')                                     ||
            (c == '-')                                     ||
            (c == '_')                                     ||
            (c == ':')                                     ||
            isXmlCombiningChar(c)                          ||
            isXmlExtenderChar(c));
    }

    //
    // Private members
    //

    private const byte   IS_LETTER       = 0x1;
    /// <summary>
    /// Each category owns a separate bit, so one byte per character can record several categories
    /// at once.
    /// </summary>
    private const byte   IS_DIGIT        = 0x2;
    private const byte   IS_COMBINING_CHAR = 0x4;
    private const byte   IS_EXTENDER       = 0x8;

    /// <summary>
    /// There is one entry per UTF-16 code unit. The table-based predicates take a char, so code
    /// points beyond this range are never looked up.
    /// </summary>
    private static byte[]  charFlags = new byte[0x10000];

    /// <summary>
    /// The runtime runs this body after all static field initializers and before the first access
    /// to any static member. LETTERS and the other tables are therefore filled here, even though
    /// they are declared later in the file.
    /// </summary>
    static XmlCharDefs()
    {
      int i;

      // The tables hold pairs of inclusive bounds, so the outer loop steps by two and reads a
      // start at i and an end at i+1.
      for(i=0; i<LETTERS.Length; i+=2) 
      {
        // Each range is walked from its upper bound down to its lower bound. c is an int, so the
        // comparison with the lower bound works at any char value. Example: the DIGITS pair 0x30,
        // 0x39 marks 0x39 − 0x30 + 1 = 10 entries, and a pair with equal bounds marks exactly one.
        for (int c = LETTERS[i+1]; c >= LETTERS[i]; c--) 
        {
          // The OR keeps bits already set by another table or by an overlapping range.
          charFlags[c] |= IS_LETTER;
        }
      }

      for(i=0; i<DIGITS.Length; i+=2) 
      {
        for (int c = DIGITS[i+1]; c >= DIGITS[i]; c--) 
        {
          // Same walk as for letters, setting the digit bit.
          charFlags[c] |= IS_DIGIT;
        }
      }

      // Same pair walk, setting the combining bit. The order of the pairs does not affect the
      // result, since each pair sets its bits on its own.
      for(i=0; i<COMBINING_CHARS.Length; i+=2) 
      {
        for (int c = COMBINING_CHARS[i+1]; c >= COMBINING_CHARS[i]; c--) 
        {
          charFlags[c] |= IS_COMBINING_CHAR;
        }
      }

      // EXTENDERS lists single characters rather than pairs, so the loop steps by one and each
      // entry marks one index.
      for(i=0; i<EXTENDERS.Length; i++) 
      {
        charFlags[EXTENDERS[i]] = IS_EXTENDER;
      }
   }

    /// <summary>
    /// A flat list of inclusive pairs: element 2k starts a range and element 2k+1 ends it, and a
    /// single character appears as a pair with equal bounds. The pairs need not be sorted, as the
    /// last entries show, because each pair is applied on its own. Every range must lie within
    /// charFlags, and the list must have an even length.
    /// </summary>
    private static readonly char[] LETTERS = {        
        //Basic Latin
        (char)0x41, (char)0x5A,     
        (char)0x61, (char)0x7A,     
        //Latin-1 Supplement
        (char)0xC0, (char)0xD6,     
        (char)0xD8, (char)0xF6,
        (char)0xF8, (char)0xFF,
        //Latin Extended-A
        (char)0x100, (char)0x131,
        (char)0x134, (char)0x13E,   
        (char)0x141, (char)0x148,
        (char)0x14A, (char)0x17E,
        //Latin Extended-B
        (char)0x180, (char)0x1C3,
        (char)0x1CD, (char)0x1F0,
        (char)0x1F4, (char)0x1F5,
        (char)0x1FA, (char)0x217,
        //IPA Extensions
        (char)0x250, (char)0x2A8,
        (char)0x2BB, (char)0x2C1,
        //Greek
        (char)0x386, (char)0x386,
        (char)0x388, (char)0x38A,
        (char)0x38C, (char)0x38C,
        (char)0x38E, (char)0x3A1,       
        (char)0x3A3, (char)0x3CE,
        (char)0x3D0, (char)0x3D6,
        (char)0x3DA, (char)0x3DA,
        (char)0x3DC, (char)0x3DC,
        (char)0x3DE, (char)0x3DE,
        (char)0x3E0, (char)0x3E0,
        (char)0x3E2, (char)0x3F3,
        //Cyrillic
        (char)0x401, (char)0x40C,       
        (char)0x40E, (char)0x44F,
        (char)0x451, (char)0x45C,
        (char)0x45E, (char)0x481,
        (char)0x490, (char)0x4C4,
        (char)0x4C7, (char)0x4C8,
        (char)0x4CB, (char)0x4CC,
        (char)0x4D0, (char)0x4EB,
        (char)0x4EE, (char)0x4F5,
        (char)0x4F8, (char)0x4F9,
        //Armenian
        (char)0x531, (char)0x556,
        (char)0x559, (char)0x559,
        (char)0x561, (char)0x586,
        //Hebrew
        (char)0x5D0, (char)0x5EA,
        (char)0x5F0, (char)0x5F2,
        //Arabic
        (char)0x621, (char)0x63A,
        (char)0x641, (char)0x64A,
        (char)0x671, (char)0x6B7,
        (char)0x6BA, (char)0x6BE,
        (char)0x6C0, (char)0x6CE,
        (char)0x6D0, (char)0x6D3,
        (char)0x6D5, (char)0x6D5,
        (char)0x6E5, (char)0x6E6,
        //Devanagari
        (char)0x905, (char)0x939,
        (char)0x93D, (char)0x93D,
        (char)0x958, (char)0x961,
        //Bengali
        (char)0x985, (char)0x98C,
        (char)0x98F, (char)0x990,
        (char)0x993, (char)0x9A8,
        (char)0x9AA, (char)0x9B0,
        (char)0x9B2, (char)0x9B2,
        (char)0x9B6, (char)0x9B9,
        (char)0x9DC, (char)0x9DD,
        (char)0x9DF, (char)0x9E1,
        (char)0x9F0, (char)0x9F1,
        //Gurmukhi
        (char)0xA05, (char)0xA0A,
        (char)0xA0F, (char)0xA10,
        (char)0xA13, (char)0xA28,
        (char)0xA2A, (char)0xA30,
        (char)0xA32, (char)0xA33,
        (char)0xA35, (char)0xA36,
        (char)0xA38, (char)0xA39,
        (char)0xA59, (char)0xA5C,
        (char)0xA5E, (char)0xA5E,
        (char)0xA72, (char)0xA74,
        //Gujarati
        (char)0xA85, (char)0xA8B,
        (char)0xA8D, (char)0xA8D,
        (char)0xA8F, (char)0xA91,
        (char)0xA93, (char)0xAA8,
        (char)0xAAA, (char)0xAB0,
        (char)0xAB2, (char)0xAB3,
        (char)0xAB5, (char)0xAB9,
        (char)0xABD, (char)0xABD,
        (char)0xAE0, (char)0xAE0,
        //Oriya
        (char)0xB05, (char)0xB0C,
        (char)0xB0F, (char)0xB10,
        (char)0xB13, (char)0xB28,
        (char)0xB2A, (char)0xB30,
        (char)0xB32, (char)0xB33,
        (char)0xB36, (char)0xB39,
        (char)0xB3D, (char)0xB3D,
        (char)0xB5C, (char)0xB5D,
        (char)0xB5F, (char)0xB61,
        //Tamil
        (char)0xB85, (char)0xB8A,
        (char)0xB8E, (char)0xB90,
        (char)0xB92, (char)0xB95,
        (char)0xB99, (char)0xB9A,
        (char)0xB9C, (char)0xB9C,
        (char)0xB9E, (char)0xB9F,
        (char)0xBA3, (char)0xBA4,
        (char)0xBA8, (char)0xBAA,
        (char)0xBAE, (char)0xBB5,
        (char)0xBB7, (char)0xBB9,
        //Telugu
        (char)0xC05, (char)0xC0C,
        (char)0xC0E, (char)0xC10,
        (char)0xC12, (char)0xC28,
        (char)0xC2A, (char)0xC33,
        (char)0xC35, (char)0xC39,
        (char)0xC60, (char)0xC61,
        //Kannada
        (char)0xC85, (char)0xC8C,
        (char)0xC8E, (char)0xC90,
        (char)0xC92, (char)0xCA8,
        (char)0xCAA, (char)0xCB3,
        (char)0xCB5, (char)0xCB9,
        (char)0xCDE, (char)0xCDE,
        (char)0xCE0, (char)0xCE1,
        //Malayalam
        (char)0xD05, (char)0xD0C,
        (char)0xD0E, (char)0xD10,
        (char)0xD12, (char)0xD28,
        (char)0xD2A, (char)0xD39,
        (char)0xD60, (char)0xD61,
        //Thai
        (char)0xE01, (char)0xE2E,
        (char)0xE30, (char)0xE30,
        (char)0xE32, (char)0xE33,
        (char)0xE40, (char)0xE45,
        //Lao
        (char)0xE81, (char)0xE82,
        (char)0xE84, (char)0xE84,
        (char)0xE87, (char)0xE88,
        (char)0xE8A, (char)0xE8A,
        (char)0xE8D, (char)0xE8D,
        (char)0xE94, (char)0xE97,
        (char)0xE99, (char)0xE9F,
        (char)0xEA1, (char)0xEA3,
        (char)0xEA5, (char)0xEA5,
        (char)0xEA7, (char)0xEA7,
        (char)0xEAA, (char)0xEAB,
        (char)0xEAD, (char)0xEAE,
        (char)0xEB0, (char)0xEB0,
        (char)0xEB2, (char)0xEB3,
        (char)0xEBD, (char)0xEBD,
        (char)0xEC0, (char)0xEC4,
        //Tibetan
        (char)0xF40, (char)0xF47,
        (char)0xF49, (char)0xF69,
        //Georgian
        (char)0x10A0, (char)0x10C5,
        (char)0x10D0, (char)0x10F6,
        //Hangul
        (char)0x1100, (char)0x1100,
        (char)0x1102, (char)0x1103,
        (char)0x1105, (char)0x1107,
        (char)0x1109, (char)0x1109,
        (char)0x110B, (char)0x110C,
        (char)0x110E, (char)0x1112,
        (char)0x113C, (char)0x113C,
        (char)0x113E, (char)0x113E,
        (char)0x1140, (char)0x1140,
        (char)0x114C, (char)0x114C,
        (char)0x114E, (char)0x114E,
        (char)0x1150, (char)0x1150,
        (char)0x1154, (char)0x1155,
        (char)0x1159, (char)0x1159,
        (char)0x115F, (char)0x1161,
        (char)0x1163, (char)0x1163,
        (char)0x1165, (char)0x1165,
        (char)0x1167, (char)0x1167,
        (char)0x1169, (char)0x1169,
        (char)0x116D, (char)0x116E,
        (char)0x1172, (char)0x1173,
        (char)0x1175, (char)0x1175,
        (char)0x119E, (char)0x119E,
        (char)0x11A8, (char)0x11A8,
        (char)0x11AB, (char)0x11AB,
        (char)0x11AE, (char)0x11AF,
        (char)0x11B7, (char)0x11B8,
        (char)0x11BA, (char)0x11BA,
        (char)0x11BC, (char)0x11C2,
        (char)0x11EB, (char)0x11EB,
        (char)0x11F0, (char)0x11F0,
        (char)0x11F9, (char)0x11F9,
        //Latin Extended Additional
        (char)0x1E00, (char)0x1E9B,
        (char)0x1EA0, (char)0x1EF9,
        //Greek Extended
        (char)0x1F00, (char)0x1F15,
        (char)0x1F18, (char)0x1F1D,
        (char)0x1F20, (char)0x1F45,
        (char)0x1F48, (char)0x1F4D,
        (char)0x1F50, (char)0x1F57,
        (char)0x1F59, (char)0x1F59,
        (char)0x1F5B, (char)0x1F5B,
        (char)0x1F5D, (char)0x1F5D,
        (char)0x1F5F, (char)0x1F7D,
        (char)0x1F80, (char)0x1FB4,
        (char)0x1FB6, (char)0x1FBC,
        (char)0x1FBE, (char)0x1FBE,
        (char)0x1FC2, (char)0x1FC4,
        (char)0x1FC6, (char)0x1FCC,
        (char)0x1FD0, (char)0x1FD3,
        (char)0x1FD6, (char)0x1FDB,
        (char)0x1FE0, (char)0x1FEC,
        (char)0x1FF2, (char)0x1FF4,
        (char)0x1FF6, (char)0x1FFC,
        (char)0x2126, (char)0x2126,
        (char)0x212A, (char)0x212B,
        (char)0x212E, (char)0x212E,
        (char)0x2180, (char)0x2182,
        //Hiragana
        (char)0x3041, (char)0x3094,
        //Katakana
        (char)0x30A1, (char)0x30FA,
        //Bopomofo
        (char)0x3105, (char)0x312C,
        //Hangul
        (char)0xAC00, (char)0xD7A3,
        //CJK Unified Ideographs
        (char)0x4E00, (char)0x9FA5,
        (char)0x3007, (char)0x3007,
        (char)0x3021, (char)0x3029
    };

    /// <summary>
    /// Same pair layout as LETTERS, with each pair marking one contiguous run with the digit bit.
    /// </summary>
    private static readonly char[]  DIGITS = {        
        //Basic Latin
        (char)0x30,  (char)0x39,
        //Arabic
        (char)0x660,  (char)0x669,
        (char)0x6F0,  (char)0x6F9,
        //Devanagari
        (char)0x966,  (char)0x96F,
        //Bengali
        (char)0x9E6,  (char)0x9EF,
        //Gurmukhi
        (char)0xA66,  (char)0xA6F,
        //Gujarati
        (char)0xAE6,  (char)0xAEF,
        //Oriya        
        (char)0xB66,  (char)0xB6F,
        //Tamil
        (char)0xBE7,  (char)0xBEF,
        //Telugu
        (char)0xC66,  (char)0xC6F,
        //Kannada
        (char)0xCE6,  (char)0xCEF,
        //Malayalam
        (char)0xD66,  (char)0xD6F,
        //Thai
        (char)0xE50, (char)0xE59,
        //Lao
        (char)0xED0, (char)0xED9,
        //Tibetan
        (char)0xF20, (char)0xF29
    };

    /// <summary>
    /// Same pair layout. Some adjacent runs are listed as separate pairs, which marks exactly the
    /// same entries as one merged range would.
    /// </summary>
    private static readonly char[]  COMBINING_CHARS = {        
        (char)0x300,(char)0x345,
        (char)0x360,(char)0x361,     
        (char)0x483,(char)0x486,     
        (char)0x591,(char)0x5A1,
        (char)0x5A3,(char)0x5B9,
        (char)0x5BB,(char)0x5BD,
         (char)0x5BF,(char)0x5BF,
         (char)0x5C1,(char)0x5C2,     
         (char)0x5C4,(char)0x5C4,
         (char)0x64B,(char)0x652,     
         (char)0x670,(char)0x670,
         (char)0x6D6,(char)0x6E4,
         (char)0x6E7,(char)0x6E8,     
         (char)0x6EA,(char)0x6ED,     
         (char)0x901,(char)0x903,
         (char)0x93C,(char)0x93C,
         (char)0x93E,(char)0x94D,     
         (char)0x951,(char)0x954,     
         (char)0x962,(char)0x963,     
         (char)0x981,(char)0x983,
         (char)0x9BC,(char)0x9BC,     
         (char)0x9BE,(char)0x9BE,     
         (char)0x9BF,(char)0x9BF,     
         (char)0x9C0,(char)0x9C4,
         (char)0x9C7,(char)0x9C8,     
         (char)0x9CB,(char)0x9CD,     
         (char)0x9D7,(char)0x9D7,     
         (char)0x9E2,(char)0x9E3,
         (char)0xA02,(char)0xA02,     
         (char)0xA3C,(char)0xA3C,     
         (char)0xA3E,(char)0xA3E,     
         (char)0xA3F,(char)0xA3F,
         (char)0xA40,(char)0xA42,
         (char)0xA47,(char)0xA48,     
         (char)0xA4B,(char)0xA4D,     
         (char)0xA70,(char)0xA71,
         (char)0xA81,(char)0xA83,
         (char)0xABC,(char)0xABC,       
         (char)0xABE,(char)0xAC5,     
         (char)0xAC7,(char)0xAC9,     
         (char)0xACB,(char)0xACD,     
         (char)0xB01,(char)0xB03,
         (char)0xB3C,(char)0xB3C,     
         (char)0xB3E,(char)0xB43,
         (char)0xB47,(char)0xB48,     
         (char)0xB4B,(char)0xB4D,     
         (char)0xB56,(char)0xB57,     
         (char)0xB82,(char)0xB83,
         (char)0xBBE,(char)0xBC2,     
         (char)0xBC6,(char)0xBC8,     
         (char)0xBCA,(char)0xBCD,     
         (char)0xBD7,(char)0xBD7,     
         (char)0xC01,(char)0xC03,
         (char)0xC3E,(char)0xC44,     
         (char)0xC46,(char)0xC48,     
         (char)0xC4A,(char)0xC4D,     
         (char)0xC55,(char)0xC56,
         (char)0xC82,(char)0xC83,     
         (char)0xCBE,(char)0xCC4,
         (char)0xCC6,(char)0xCC8,     
         (char)0xCCA,(char)0xCCD,     
         (char)0xCD5,(char)0xCD6,     
         (char)0xD02,(char)0xD03,
         (char)0xD3E,(char)0xD43,     
         (char)0xD46,(char)0xD48,     
         (char)0xD4A,(char)0xD4D,     
         (char)0xD57,(char)0xD57,     
         (char)0xE31,(char)0xE31,
         (char)0xE34,(char)0xE3A,
         (char)0xE47,(char)0xE4E,     
         (char)0xEB1,(char)0xEB1,
         (char)0xEB4,(char)0xEB9,     
         (char)0xEBB,(char)0xEBC,     
         (char)0xEC8,(char)0xECD,     
         (char)0xF18,(char)0xF19,     
         (char)0xF35,(char)0xF35,     
         (char)0xF37,(char)0xF37,
         (char)0xF39,(char)0xF39,
         (char)0xF3E,(char)0xF3E,     
         (char)0xF3F,(char)0xF3F,     
         (char)0xF71,(char)0xF84,     
         (char)0xF86,(char)0xF8B,
         (char)0xF90,(char)0xF95,     
         (char)0xF97,(char)0xF97,
         (char)0xF99,(char)0xFAD,     
         (char)0xFB1,(char)0xFB7,
         (char)0xFB9,(char)0xFB9,     
         (char)0x20D0,(char)0x20DC,     
         (char)0x20E1,(char)0x20E1,     
         (char)0x302A,(char)0x302F,   
         (char)0x3099,(char)0x3099,     
         (char)0x309A,(char)0x309A
    };

    /// <summary>
    /// Unlike the other tables, this one holds individual characters rather than ranges. Several
    /// values on one line are separate characters, not bounds.
    /// </summary>
    private static readonly char[]  EXTENDERS = {        
         '\xb7',
         (char)0x2D0,
         (char)0x2D1,
         (char)0x387,
         (char)0x640,     
         (char)0xe46,     
         (char)0xec6,     
         (char)0x3005,    
         (char)0x3031,(char)0x3032,(char)0x3033,(char)0x3034,(char)0x3035, 
         (char)0x309D,(char)0x309E,  
         (char)0x30FC,(char)0x30FD,(char)0x30FE
    };
  }
}
