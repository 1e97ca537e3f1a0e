/*
 * Copies public properties between objects by reflection. Properties<T> passes T's property list
 * to Properties.Copy as soon as it is constructed. Properties<S, D> gathers S's and D's lists and
 * passes both when Copy is called.
 */
using System.Reflection;

namespace Diag.Lib
{
public class Properties<T>
{
  PropertyInfo[] properties = typeof(T).GetProperties();
  public Properties(object sourceObject, object destObject)
  {
    Diag.Lib.Properties.Copy(properties, sourceObject, destObject);
  }
}

public class Properties<S, D>
{
  public void Copy(object sourceObject, object destObject)
  {
    Diag.Lib.Properties.Copy(sourceProperties, destProperties, sourceObject, destObject);
  }

  PropertyInfo[] sourceProperties = typeof(S).GetProperties();
  PropertyInfo[] destProperties = typeof(D).GetProperties();
}
    }
