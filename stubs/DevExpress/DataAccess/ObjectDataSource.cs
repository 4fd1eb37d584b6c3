// Stand-in for DevExpress.DataAccess (not available here): plain working behaviour for this module's calls.
using System.ComponentModel;

namespace DevExpress.DataAccess.ObjectBinding;

public class ObjectDataSource : Component, ISupportInitialize
{
    public ObjectDataSource() { }

    public ObjectDataSource(IContainer aContainer)
    {
        aContainer?.Add(this);
    }

    public object DataSource { get; set; }
    public string Name { get; set; }

    public void BeginInit() { }

    public void EndInit() { }
}
