/*
 * Hands out increasing integer keys, counted separately for each Type. The first NewKey call for a
 * type returns 1 and each later call returns one more; for example, TPhone gets 1, 2, 3 while
 * another type starts again at 1.
 */
using System;
using System.Collections;
using FernandoVM.XPrevail;
using System.Threading;

namespace untGenerateKeys
{
  [PrevalentSystemClassID("{5CFE36DA-9C6A-495F-911B-10CD99374195}")]
  [Serializable()]
  public class GenerateKeys : System.MarshalByRefObject
  {
    private Hashtable HashKeys;

    [Operation()]
    public int NewKey(System.Type ObjectType)
    {
      int result;
      // Locks the table that every type shares, so concurrent calls, for one type or several,
      // get distinct keys.
      Monitor.Enter(HashKeys);
      try
      {
        if (HashKeys.Contains(ObjectType))
        {
          result = (int)HashKeys[ObjectType];
          result++;
          HashKeys[ObjectType] = result;
        }
        else
        {
          result = 1;
          HashKeys.Add(ObjectType, result);
        }
        return result;
      }
      finally
      {
        Monitor.Exit(HashKeys);
      }
    }

    public GenerateKeys()
    {
      HashKeys = new Hashtable(50, 0.5F);
    }
  }
}
