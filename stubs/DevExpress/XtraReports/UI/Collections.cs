// Stand-in for DevExpress XtraReports (not available here): plain working behaviour for this module's calls.
using System.Collections;
using System.ComponentModel;

namespace DevExpress.XtraReports.UI;

public class XRControlList<T> : IEnumerable<T> where T : XRControl
{
    private readonly XRControl _owner;

    internal XRControlList(XRControl aOwner)
    {
        _owner = aOwner;
    }

    private IEnumerable<T> Items => _owner._children.OfType<T>();

    public int Count => Items.Count();

    public T this[int aIndex] => Items.ElementAt(aIndex);

    public int Add(T aItem)
    {
        if (aItem == null)
        {
            return -1;
        }
        aItem._parent?._children.Remove(aItem);
        aItem._parent = _owner;
        _owner._children.Add(aItem);
        return Count - 1;
    }

    public void AddRange(T[] aItems)
    {
        foreach (var lItem in aItems ?? new T[0])
        {
            Add(lItem);
        }
    }

    public bool Remove(T aItem)
    {
        if (aItem == null || !_owner._children.Remove(aItem))
        {
            return false;
        }
        aItem._parent = null;
        return true;
    }

    public bool Contains(T aItem) => aItem != null && _owner._children.Contains(aItem);

    public void Clear()
    {
        foreach (var lItem in Items.ToList())
        {
            Remove(lItem);
        }
    }

    public IEnumerator<T> GetEnumerator() => Items.ToList().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class XRControlCollection : XRControlList<XRControl>
{
    internal XRControlCollection(XRControl aOwner) : base(aOwner) { }
}

public class BandCollection : XRControlList<Band>
{
    internal BandCollection(XRControl aOwner) : base(aOwner) { }

    public Band this[BandKind aKind] => this.FirstOrDefault(b => b.Kind == aKind);
}

public class XRTableRowCollection : XRControlList<XRTableRow>
{
    internal XRTableRowCollection(XRControl aOwner) : base(aOwner) { }
}

public class XRTableCellCollection : XRControlList<XRTableCell>
{
    internal XRTableCellCollection(XRControl aOwner) : base(aOwner) { }
}

public class ExpressionBindingCollection : List<ExpressionBinding> { }

public class XRBindingCollection : List<XRBinding> { }

public class XRControlStyleSheet : List<XRControlStyle> { }

public class ComponentStorage : List<IComponent> { }
