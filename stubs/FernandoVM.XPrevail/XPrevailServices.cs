// Stand-in for the prevalence library FernandoVM.XPrevail, written from the program's calls alone.
using System;

namespace FernandoVM.XPrevail
{
  public static class XPrevailServices
  {
    public static class Factory
    {
      public static Engines.ExtremePrevalenceEngine NewExtremePrevalenceEngine(Type[] systemTypes, string folder)
      {
        return new Engines.ExtremePrevalenceEngine(systemTypes, folder);
      }
    }
  }
}
