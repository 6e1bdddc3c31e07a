/*
 * Compares arrays element by element: two helpers test whole arrays for equality, one for bytes
 * and one for chars, and a third tests whether one byte array begins with another. The methods are
 * static and keep no state, and each returns false at the first difference.
 */
namespace DXMLBase
{
  public abstract class DXMLUtil
  {
    public static bool ByteArraysEqual(byte[] a1, byte[] a2)
    {
      if (a1.Length != a2.Length) 
        return false;
        
      for (int i = 0; i < a1.Length; i++) 
      {
        if (a1[i] != a2[i]) 
          return false;
      }
      return true;
    }

    public static bool CharArraysEqual(char[] a1, char[] a2)
    {
      if (a1.Length != a2.Length) 
        return false;
        
      for (int i = 0; i < a1.Length; i++) 
      {
        if (a1[i] != a2[i]) 
          return false;
      }
      return true;
    }

    public static bool ByteArraysStartsWith(byte[] one, byte[] theother)
    {
      // An empty prefix matches any array, so one = {1,2,3} returns true for theother = {} or
      // {1,2}.
      if (one.Length < theother.Length) 
        return false;
      
      for (int i = 0; i < theother.Length; i++) 
      {
        if (one[i] != theother[i]) 
          return false;
      }
      
      return true;
    }
  }
}
