/*
 * Static entry point over one shared DbWriter: objects are queued for the whole process, and Add
 * writes everything queued into the given database.
 */
namespace Diag.Database
{
  public static class DbWrite
  {
    private static readonly DbWriter _dbWriter = new DbWriter();

    public static void Enqueue(Realms.RealmObject realmObject)
    {
      _dbWriter.Enqueue(realmObject);
    }

    public static void Add(IDbConfig dbConfig, bool update = false)
    {
      _dbWriter.Add(dbConfig, update);
    }
  }
}
