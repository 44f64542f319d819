/*
 * Checks two runtime helpers: string comparison, expected to order by character code and treat
 * null as empty, and metaclass lookup, expected to return one shared object per type whether
 * reached from a type handle, an instance or the metaclass itself.
 */
using untBusinessObjects;
using Xunit;
using Delphi = Borland.Delphi.System;

public class RuntimeTests
{
    [Fact]
    public void CompareStringsOrdersOrdinallyWithNullAsEmpty()
    {
        Assert.Equal(0, Delphi.Unit.CompareStrings("abc", "abc"));
        Assert.Equal(-1, Delphi.Unit.CompareStrings("ab", "abc"));
        Assert.Equal(1, Delphi.Unit.CompareStrings("abd", "abc"));
        // 'B' (66) sorts before 'a' (97), so comparison is by character code, not
        // case-insensitive.
        Assert.Equal(-1, Delphi.Unit.CompareStrings("B", "a"));
        Assert.Equal(0, Delphi.Unit.CompareStrings(null, ""));
        Assert.Equal(-1, Delphi.Unit.CompareStrings(null, "a"));
    }

    [Fact]
    public void GetMetaClassGivesOneMetaclassPerType()
    {
        Delphi.TClass meta = Delphi.Unit.GetMetaClass(typeof(TPhone).TypeHandle);
        Assert.Same(meta, Delphi.Unit.GetMetaClass(typeof(TPhone).TypeHandle));
        Assert.Same(meta, Delphi.Unit.GetMetaClassOf(new TPhone("1", 55, 85, 2345678, TPhoneType.ptHome)));
        Assert.NotSame(meta, Delphi.Unit.GetMetaClass(typeof(TPeople).TypeHandle));
        // Passing the metaclass back returns that same object, not a metaclass of its own type.
        Assert.Same(meta, Delphi.Unit.GetMetaClassOf(meta));
        Assert.Null(Delphi.Unit.GetMetaClassOf(null));
    }
}
