/*
 * Describes one report column: its source property, header text, type information, encryption flag
 * and visibility. The constructors chain so the header defaults to the property name and the
 * starting visibility is kept as the default.
 */
namespace Diag.Database;

public class DbColumn
{
  public Type DbType { get; set; }

  public string PropertyName { get; set; }

  public string Header { get; set; }

  public bool IsEmptyHeader { get; set; }

  public bool IsEncrypted { get; set; }

  public bool IsVisible { get; set; }
  public bool IsVisibleDefault { get; set; }
  /// <summary>
  /// True while visibility still matches the value given at construction; for example, a column
  /// built visible and later hidden gives false.
  /// </summary>
  public bool IsDefaultState => this.IsVisible == this.IsVisibleDefault;

  public Type FilterType { get; set; }

  public string Width { get; set; }

  /// <summary>
  /// Leaves IsVisible and IsVisibleDefault both false.
  /// </summary>
  public DbColumn()
  {
  }

  public DbColumn(string propertyName)
    : this(propertyName, propertyName, true)
  {
  }

  public DbColumn(string propertyName, Type type)
    : this(propertyName, propertyName, true)
  {
    DbType = type;
  }

  public DbColumn(string propertyName, Type type, bool isVisible)
    : this(propertyName, propertyName, isVisible)
  {
    DbType = type;
  }

  public DbColumn(string propertyName, string header, bool isVisible = true)
  {
    PropertyName = propertyName;
    Header = header;
    IsVisible = isVisible;
    IsVisibleDefault = isVisible;
  }
  
  public DbColumn(string propertyName, string header, Type type, bool isVisible)
    :this(propertyName, type, isVisible)
  {
    Header = header;
  }
}
