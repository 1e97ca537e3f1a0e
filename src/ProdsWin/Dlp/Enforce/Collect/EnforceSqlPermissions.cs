/*
 * Reads role, user and access-rule rows from the DLP Enforce database over JDBC and enqueues them
 * as views and cache records with readable names. Execute runs MapRolesAndUsers before
 * MapRolesAndIncidentPrivs, because the second reads the _Roles map the first builds. The
 * privilege pass loads more lookup maps from database tables. It then splits each roleentity value
 * of the form "attribute|condition|value" and turns codes into labels, using those maps and the
 * fixed maps declared here. Failures in the privilege pass are logged to the EnforceSql object,
 * while failures in the user and role pass propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

using Diag;
using Diag.Collect.Dbs;
using Diag.Collect.Ipc.Jdbc;
using Diag.Lib;
using Diag.Database.Models.Dlp;

namespace Diag.Collect.Products.Win.Dlp.Enforce.Collect
{


  internal class EnforceSqlPermissions
  {

    private UserData _userData;
    private Diag.Script.Message _message;
    private EnforceSql _enforceSql;

 
    /// <summary>
    /// These stay null until the matching Read or Map method fills them, so they are only valid
    /// inside one Execute call.
    /// </summary>
    private Dictionary<int,string> _Roles;
    private Dictionary<int, string> _Users;

    /// <summary>
    /// _CustomAttributes is keyed by custom attribute definition id and _CustomAttributes2 by
    /// column index. Both come from the same table, so the same number can mean different
    /// attributes in the two maps.
    /// </summary>
    private Dictionary<int, string> _CustomAttributes;
    private Dictionary<int, string> _CustomAttributes2;
    private Dictionary<int, string> _PolicyGroups;
    private Dictionary<int, string> _ProtocolMap;
    private Dictionary<int, string> _ScanTragetMap;
    private Dictionary<int, string> _IncidentStatusGroupMap;
    private Dictionary<int, string> _IncidentStatusMap;
    private Dictionary<int, string> _DetectionServerMap;

    /// <summary>
    /// Maps the roleentity name column to the Type column of the view. A name not listed here
    /// leaves Type null.
    /// </summary>
    private Dictionary<string, string> _Types = new Dictionary<string, string>()
    {
         {"data.access.privilege","Attribute Access"},
         {"partition","Policy Group Access"},
         {"incident.attribute.condition","Incident Access"}
    };


    private Dictionary<int, string> _SeverityMap = new Dictionary<int, string>()
    {
      {1, "High"},
      {2, "Medium" },
      {3, "Low" },
      {4, "Info" }
    };


    /// <summary>
    /// Maps condition codes to display text. A lookup through this map replaces Condition with null
    /// when the code has no entry.
    /// </summary>
    private Dictionary<string, string> _Conditions = new Dictionary<string, string>()
    {
      {"contains-ignore-case", "Contains Ignore Case"},
      {"contains", "contains"},
      {"contains-any-of-ignore-case","Contains Any Of" },
      {"not-contains-ignore-case","Does not contain ignore case" },

      {"equals","Matches Exactly" },
      {"not-equals", "Does not match exactly" },
      {"equals-ignore-case","Matches Exactly Ignore Case" },
      {"start-with-ignore-case","Starts with Ignore Case" },
      {"ends-with-ignore-case","Ends with Ignore Case" },
      {"in-ignore-case","Is Any Of" },
      {"equals-multiple-incident-status","Is Any Of" },
      {"in","is any of" },
      {"not-in-ignore-case","Is none of" },
      {"not-in","Is none of" },
      {"not-equals-multiple-incident-status","Is none of" },
      {"is-null","is unassigned" },


      {"greaterNoUnits","Is Greater Than" },
      {"lessNoUnits","Is Less Than" },
      {"betweenNoUnits","Is Between" },

      {"multiple-targets","Multiple Targets" },
      {"all-targets","All Targtets" },
      {"equals-incident-status","Equals" }
    };

     /// <summary>
     /// Endpoint prevention action codes, decoded by GetMultipleValues when the attribute is
     /// endpoint.prevention.action.
     /// </summary>
     private Dictionary<int, string> _EPPAction = new Dictionary<int, string>()
    {
        { 0,"none" },
        { 9,"Action Blocked" },
        { 10, "User Notified" },
        { 11, "FlexResponse Executed" },
        { 12, "FlexResponse Error" },
        { 13, "FlexResponse Requested" },
        { 14, "User Notified, User: Allowed" },
        { 15, "User Notified, User: Cancelled" },
        { 16, "User Notified, Timout: Allowed" },
        { 17, "User Notified, Timout: Cancelled" },
        { 18, "Endpoint Quarantine Failed" },
        { 19, "Endpoint File Quarantined" },
        { 20, "Unknown" }
    };

    private Dictionary<int, string> _NWPreventActionMap = new Dictionary<int, string>()
    {
        { 1, "Blocked" },
        { 8, "Content Removed" },
        { 12, "FlexResponse Error" },
        { 11, "FlexResponse Executed" },
        { 13, "FlexResponse Requested" },
        { 2, "Modified" },
        { 0, "Passed" }
    };

     private Dictionary<int, string> _ProtectStatusMap = new Dictionary<int, string>()
    {
        { 0, "No remediation" },
        { 19, "Endpoint File Quarantined" },
        { 18, "Endpoint Quarantine Failed" },
        { 12, "FlexResponse Error" },
        { 11, "FlexResponse Executed" },
        { 13, "FlexResponse Requested" }
    };


    /// <summary>
    /// Applied last, to turn a raw attribute key into its display name. It is skipped for rows that
    /// set skipWork, whose attribute has already been replaced.
    /// </summary>
    private Dictionary<string, string> _IncidentAccessMap = new Dictionary<string, string>()
    {
       { "endpoint.prevention.action", "Agent Response" },
      {"incident.domain.id", "Policy Group"},
      {"incident.message.file.contentroot", "Content Root"},
      {"incident.message.file.owner", "Display Discover Attribute: File Owner"},
      {"incident.message.file.path", "Display Discover Attribute: Location"},
      {"incident.id", "Incident ID"},
      {"incident.matchcount", "Incident Match Count"},
      {"incident.message.subject","Subject" },
      {"incident.sender", "Sender"},
      {"incident.severity.id","Severity" },
      {"incident.message.targetserver", "Scanned Machine"},
      {"incident.endpoint.originator.machinename", "Display Endpoint Attribute: Machine Name"},
      {"incident.endpoint.originator.username", "Display Endpoint Attribute: Username"},
      {"incident.scanassignment.id", "Target ID"},
      {"incident.status.id", "Status"},
      {"incident.sender.ip", "Source IP"},
      {"incident.discover.targettype.id", "Target Type"},
      {"incident.messagetype.id", "Protocol"},
      {"message.blocked.status", "Network Prevent Action"},
      {"file.remediated.status", "Protect Status"},
      {"incident.endpoint.devicetype.id", "Protocol or Endpoint Monitoring"},
      {"incident.monitor.id", "Server"},
      {"incident.message.content.original", "Display Shared Attribute: Original Message"},
      {"incident.message.content.markup", "Display Shared Attribute: Matches"},
      {"incident.message.content.body", "Display Shared Attribute: Body"},
      {"incident.message.content.subject","Display Shared Attribute: Subject" },
      {"incident.message.recipients","Display Shared Attribute: Recipients" },
      {"incident.message.content.attachments","Display Shared Attribute: Attachments" },
      {"incident.message.sender","Display Shared Attribute: Sender" },
      {"incident.history","Display Shared Attribute: History" },
      {"incident.customattribute.*","Custom Attribute: All" }
  
    };


    /// <summary>
    /// Discover target type codes, decoded by GetMultipleValues when the attribute is
    /// incident.discover.targettype.
    /// </summary>
    private Dictionary<int, string> _TargetTypeMap = new Dictionary<int, string>()
    {
      {21,"Documentum Scanner" },
      {12, "Drop Folder" },
      {15, "Endpoint File System" },
      {38, "Exchange" },
      {17, "Exchange Scanner" },
      {9, "File System"},
      {19, "File System Scanner" },
      {22, "Generic Scanner" },
      {20, "Livelink Scanner" },
      {11, "Lotus Notes" },
      {36, "Sharepoint" },
      {16, "Sharepoint Scanner" },
      {25, "SQL Database" },
      {18, "Webserver Scanner" },
      {23, "Web Services" }
    };


    /// <summary>
    /// Endpoint device type codes, decoded by GetMultipleValues when the attribute is
    /// incident.endpoint.devicetype.
    /// </summary>
    private Dictionary<int, string> _DeviceTypeMap = new Dictionary<int, string>()
    {
      {39,"Application File Access" },
      {24,"CD/DVD" },
      {35,"Clipboard" },
      {33,"Copy To Network Share" },
      {26,"Email/SMTP" },
      {29,"FTP" },
      {27,"HTTP" },
      {28,"HTTP/SSL" },
      {31,"IM:AIM" },
      {30,"IM:MSN" },
      {32,"IM:Yahoo" },
      {34,"Printer/Fax" },
      {13,"Removable Storage Device" },
      {14,"Local Drive" }
    };

    private Dictionary<int, string> _PrivMap = new Dictionary<int, string>()
    {
        { 3, "Author Policies" },
       { 4, "Server Administration" },
       { 5, "User Administration (Superuser)" },
       { 6, "View Incidents" },
       { 8, "Remediate Incidents" },
       { 9, "Discover Scan Control" },
       { 14, "Delete Incidents" },
       { 15, "Author Responserules" },
       { 16, "Lookup Attributes" },
       { 17, "Export Web Archive" },
       { 18, "View Network Incidents" },
       { 19, "view Discover Incidents" },
       { 20, "view endpoint incidents" },
       { 21, "view classification events" },
       { 22, "XML-Export" },
       { 23, "Reporting API" },
       { 24, "Credential Management" },
       { 25, "CSV Attachment in Email Reports" },
       { 26, "Folder Risk Reporting" },
       { 27, "Alvovio Protection Center Registration" }
    };

    public EnforceSqlPermissions(UserData userData, Diag.Script.Message message, EnforceSql enforceSql)
    {
      _userData = userData;
      _message = message;
      _enforceSql = enforceSql;
     
    }
    

    /// <summary>
    /// The order matters: MapRolesAndUsers must fill _Roles before MapRolesAndIncidentPrivs looks
    /// role names up in it.
    /// </summary>
    internal void Execute(JdbcSettingsDotNet jdbcSettingsDotNet)
    {
      var oracle = new DbJdbc(jdbcSettingsDotNet);

      MapRolesAndUsers(oracle);
      MapRolesAndIncidentPrivs(oracle);
     

    }

    /// <summary>
    /// Any non-numeric id makes int.Parse throw, and a repeated id makes Add throw. Nothing here
    /// catches either exception, so it reaches Execute's caller. If a query returns null, its map
    /// stays empty and the later lookups give null names.
    /// </summary>
    private void MapRolesAndUsers(DbJdbc oracle)
    {
      _Roles = new Dictionary<int, string>();
      var rows = oracle.ExecuteRows("Select roleid,name from role");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _Roles.Add(int.Parse(item.ItemArray[0].ToString()), item.ItemArray[1].ToString());
        }
        rows.Clear();
        rows.Dispose();
      }

      _Users = new Dictionary<int, string>();
      // Only users that are not deleted are loaded. A mapping row that points to a deleted user
      // therefore gets a null UserId.
      rows = oracle.ExecuteRows("Select userid,name from protectuser where isDeleted = '0'");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _Users.Add(int.Parse(item.ItemArray[0].ToString()), item.ItemArray[1].ToString());
        }
        rows.Clear();
        rows.Dispose();
      }

      rows = oracle.ExecuteRows("Select roleid, userid from userrolemapping");
      if (rows != null)
      {
        var view = new StreamSql
        {
          DbType = typeof(DlpEnforceUserRole),
          ViewPath = @"Applications\Data Loss Prevention\Enforce\Database\User Roles"
        };
        // The raw id rows are enqueued as a view first, and then each row is enqueued again as a
        // cache record holding names instead of ids.
        _enforceSql.Enqueue(view.CreateView(rows, _enforceSql.SdCmdId));

        foreach (DataRow item in rows.Rows)
        {


          // TryGetValue sets the out variable to null on a miss, so an unknown role id or user id
          // yields a null name instead of an exception.
          _Roles.TryGetValue(int.Parse(item.ItemArray[0].ToString()), out string role);

          _Users.TryGetValue(int.Parse(item.ItemArray[1].ToString()), out string user);

          var uRole = new DlpEnforceUserRoleCache()
          {
            RoleId = role,
            UserId = user
          };
          _enforceSql.Enqueue(uRole);
        }
        rows.Clear();
        rows.Dispose();
      }
    }

    /// <summary>
    /// All six lookup maps must be loaded before the loop, because the branches below read them.
    /// </summary>
    private void MapRolesAndIncidentPrivs(DbJdbc oracle)
    {
      try
      {

        ReadCustomAttributes(oracle);
        ReadDetectionServerMap(oracle);
        ReadIncidentStatusIDs(oracle);
        ReadPolicyGroups(oracle);
        ReadProtocol(oracle);
        ReadScanTargets(oracle);

        

        char[] delimiters = new char[] { '.' };

        var view = new StreamSql
        {
          DbType = typeof(DlpEnforceIncAccessPriv),
          ViewPath = @"Applications\Data Loss Prevention\Enforce\Database\Incident Access Privileges"
        };
        // These five headers match the five fields of DlpEnforceIncAccessPrivCache set at the end
        // of the loop.
        List<string> viewheader = new List<string> { "Role", "Type", "Object", "Privilege", "Value" };
        _enforceSql.Enqueue(view.CreateView(viewheader, _enforceSql.SdCmdId));



        // The value column packs "attribute|condition|value". For example,
        // "incident.severity.id|in|1,3" decodes to Severity / is any of / High, Low.
        var rows = oracle.ExecuteRows("select value, roleid, name from roleentity");
        if (rows != null)
        {
          foreach (DataRow item in rows.Rows)
          {
            var roleEntity = new RoleEntity();
            bool skipWork = false;

            var roleId = int.Parse(item.ItemArray[1].ToString());
            // An unknown role id leaves Role null, and an unknown name leaves Type null.
            _Roles.TryGetValue(int.Parse(item.ItemArray[1].ToString()), out roleEntity.Role);           
            _Types.TryGetValue(item.ItemArray[2].ToString(), out roleEntity.Type);
                     
            // Split always returns at least one element, so IncidentAttribute is always set. A
            // null column converts to an empty string, which keeps the StartsWith checks below
            // from failing on null. Condition and Value stay null when the pipe parts are absent.
            var iaCon = item.ItemArray[0].ToString().Split('|');
            if (iaCon.Length >= 1)
            {
              roleEntity.IncidentAttribute = iaCon[0];
            }

            if (iaCon.Length >= 2)
            {
              roleEntity.Condition = iaCon[1];
            }

            if (iaCon.Length >= 3)
            {
              roleEntity.Value = iaCon[2];
            }

            // The first matching prefix wins. For example, "incident.sender.ip" is handled by the
            // "incident.sender" test, which behaves the same way.
            if (roleEntity.IncidentAttribute.StartsWith("incident.customattribute"))
            {
              string[] splt = roleEntity.IncidentAttribute.Split(delimiters);
              if (splt.Length >= 3)
              {
                
                // For "incident.customattribute.7" the number is looked up by definition id first
                // and then by column index. A "*" in this place is left for _IncidentAccessMap.
                if (int.TryParse(splt[2], out int value))
                {
                  if (!_CustomAttributes.TryGetValue(value, out roleEntity.IncidentAttribute))
                    _CustomAttributes2.TryGetValue(value, out roleEntity.IncidentAttribute);
                  // skipWork keeps IncidentAttribute, which may now be null after two failed
                  // lookups, away from the final _IncidentAccessMap lookup, where a null key would
                  // throw.
                  skipWork = true;
                }
              }
            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.attribute"))
            {
              // The attribute number here is a column index. For example, "incident.attribute.4"
              // takes the name at index 4, and the comma list in Value is decoded through the same
              // index map. A non-numeric third part makes int.Parse throw into the catch below,
              // which ends processing of the remaining rows.
              string[] splt = roleEntity.IncidentAttribute.Split(delimiters);
              if (splt.Length >= 3)
              {
                int value = int.Parse(splt[2]);
                _CustomAttributes2.TryGetValue(value, out roleEntity.IncidentAttribute);
                roleEntity.Value = GetMultipleValues(roleEntity.Value, _CustomAttributes2);
                skipWork = true;
              }
            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.domain.id"))
            {             
              // Policy group ids become names. A "-10" token becomes "All Policy Groups", from the
              // entry added in ReadPolicyGroups.
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _PolicyGroups);
            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.severity.id"))
            {
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _SeverityMap);
            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.messagetype.id"))
            {
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _ProtocolMap);
            }
            else if (
              roleEntity.IncidentAttribute.StartsWith("incident.message.") ||
              roleEntity.IncidentAttribute.StartsWith("incident.message.") ||
              roleEntity.IncidentAttribute.StartsWith("incident.endpoint.originator.username") ||
              roleEntity.IncidentAttribute.StartsWith("incident.endpoint.originator.machinename") ||
              roleEntity.IncidentAttribute.StartsWith("incident.sender") ||
              roleEntity.IncidentAttribute.StartsWith("incident.sender.ip") ||
              roleEntity.IncidentAttribute.StartsWith("incident.matchcount")
              )
            {
              // Free-text attributes only have their condition translated; their Value is kept
              // exactly as stored.
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
            }
            else if (roleEntity.IncidentAttribute.StartsWith("endpoint.prevention.action"))
            {
              // Only the value is decoded here; the condition code is kept as stored.
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _EPPAction);

            }
            else if (roleEntity.IncidentAttribute.StartsWith("message.blocked.status"))
            {
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _NWPreventActionMap);

            }
            else if (roleEntity.IncidentAttribute.StartsWith("file.remediated.status"))
            {
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _ProtectStatusMap);
            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.scanassignment.id"))
            {
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _ScanTragetMap);

            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.status.id"))
            {

              // Value holds tokens such as "group?2" or "status?5". The prefix and one character
              // after it are removed, and the rest is parsed and looked up in the group or status
              // map. A token with neither prefix, or an id with no entry, adds nothing but still
              // keeps its ", " separator. A token that has no character after its prefix makes
              // Remove throw into the catch below.
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
              var values = (roleEntity.Value ?? string.Empty).Split(',');
              int i = 1;
              roleEntity.Value = "";
              foreach (string val in values)
              {
                string outvalue = "";
                if (val.StartsWith("group"))
                {
                  int value = int.Parse(val.Remove(0, 6));
                  _IncidentStatusGroupMap.TryGetValue(value, out outvalue);
                }
                else if (val.StartsWith("status"))
                {
                  int value = int.Parse(val.Remove(0, 7));
                  _IncidentStatusMap.TryGetValue(value, out outvalue);
                }
                roleEntity.Value += outvalue;
                if (i < values.Length) { roleEntity.Value += ", "; }
                i++;
              }
            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.endpoint.devicetype"))
            {
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _DeviceTypeMap);

            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.discover.targettype"))
            {
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _TargetTypeMap);

            }
            else if (roleEntity.IncidentAttribute.StartsWith("incident.monitor.id"))
            {
              _Conditions.TryGetValue(roleEntity.Condition, out roleEntity.Condition);
              roleEntity.Value = GetMultipleValues(roleEntity.Value, _DetectionServerMap);

            }
            else if (Regex.Match(roleEntity.IncidentAttribute.Trim(), "^(-?[0-9]{1,3})$").Success)
            {
              roleEntity.Condition = "is";
              roleEntity.Value = GetMultipleValues(roleEntity.IncidentAttribute, _PolicyGroups);
              roleEntity.IncidentAttribute = "Policy Group";
              skipWork = true;
            }


            // Without skipWork, any attribute without a specific branch still gets its display
            // name here, for example "incident.id" becomes "Incident ID". Keys not in the map stay
            // raw.
            if (!skipWork && _IncidentAccessMap.TryGetValue(roleEntity.IncidentAttribute, out string iaValue))
              roleEntity.IncidentAttribute = iaValue;

            // Lookups can leave any field null, so each trim is guarded.
            if (roleEntity.Role != null)
              roleEntity.Role = roleEntity.Role.Trim();
            if (roleEntity.Type != null)
              roleEntity.Type = roleEntity.Type.Trim();
            if (roleEntity.IncidentAttribute != null)
              roleEntity.IncidentAttribute = roleEntity.IncidentAttribute.Trim();
            if (roleEntity.Condition != null)
              roleEntity.Condition = roleEntity.Condition.Trim();
            if (roleEntity.Value != null)
              roleEntity.Value = roleEntity.Value.Trim();

            var iPriv = new DlpEnforceIncAccessPrivCache()
            {
              Role = roleEntity.Role,
              Type = roleEntity.Type,
              Object = roleEntity.IncidentAttribute,
              Privilege = roleEntity.Condition,
              Value = roleEntity.Value
            };
            _enforceSql.Enqueue(iPriv);
          }
          rows.Clear();
          rows.Dispose();
        }
      }
      catch (Exception ex)
      {

        // Any exception from a lookup load or the row loop ends the method here. Rows already
        // enqueued stay enqueued, and the rest are not written.
        ex.LogDatabase(_enforceSql);
      }
    }

    /// <summary>
    /// Turns a comma-separated list of codes into names joined by ", ". For example "1,3" with
    /// _SeverityMap gives "High, Low". A token that is not a number is kept as is, and a numeric
    /// code with no entry adds nothing but still keeps its separator. A null input gives null.
    /// </summary>
    string GetMultipleValues(string input, Dictionary<int, string> SearchDict)
    {
      if (input == null) return null;
      string[] values = input.Split(',');
      string output = "";

      int i = 1;
      foreach (string sVal in values)
      {
        string val;

        try
        {
          // int.Parse throws for a non-numeric token such as "all", and the catch keeps that token
          // as is. A successful parse with no entry sets val to null, which appends nothing.
          int value = int.Parse(sVal);
          SearchDict.TryGetValue(value, out val);
        }
        catch (Exception)
        {
          val = sVal;
        }

        output += val;
        if (i < values.Length) { output += ", "; }
        i++;
      }

      return output;
    }


    /// <summary>
    /// Both maps come from one table. A repeated definition id or column index makes Add throw, and
    /// so does a null column index, which parses as an empty string.
    /// </summary>
    void ReadCustomAttributes(DbJdbc oracle)
    {
      _CustomAttributes = new Dictionary<int, string>();
      var rows = oracle.ExecuteRows("select customattributedefinitionid, name from customattributedefinition");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _CustomAttributes.Add(int.Parse(item.ItemArray[0].ToString()), item.ItemArray[1].ToString());
        }
        rows.Clear();
        rows.Dispose();
      }

      _CustomAttributes2 = new Dictionary<int, string>();
      rows = oracle.ExecuteRows("select name, columnindex from customattributedefinition");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _CustomAttributes2.Add(int.Parse(item.ItemArray[1].ToString()), item.ItemArray[0].ToString());
        }
        rows.Clear();
        rows.Dispose();
      }
    }

    void ReadPolicyGroups(DbJdbc oracle)
    {
      _PolicyGroups = new Dictionary<int, string>();
      var rows = oracle.ExecuteRows("select policygroupid, name from policygroup where isdeleted=0");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _PolicyGroups.Add(int.Parse(item.ItemArray[0].ToString()), item.ItemArray[1].ToString());
        }
        rows.Clear();
        rows.Dispose();
      }

      // The sentinel -10 is added after the load, so a stored group with id -10 would make this
      // Add throw.
      _PolicyGroups.Add(-10, "All Policy Groups");
    }

    void  ReadProtocol(DbJdbc oracle)
    {
      _ProtocolMap = new Dictionary<int, string>();
       // This map is keyed by the protocol type column, not by a row id, so
       // incident.messagetype.id codes are matched against type values.
       var rows = oracle.ExecuteRows("select name, type from protocol where isdeleted=0");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _ProtocolMap.Add(int.Parse(item.ItemArray[1].ToString().Trim()), item.ItemArray[0].ToString().Trim());
        }
        rows.Clear();
        rows.Dispose();
      }
    }

    void ReadScanTargets(DbJdbc oracle)
    {
      _ScanTragetMap = new Dictionary<int, string>();
      var rows = oracle.ExecuteRows("select SCANASSIGNMENTID, NAME from SCANASSIGNMENT where isdeleted=0");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _ScanTragetMap.Add(int.Parse(item.ItemArray[0].ToString().Trim()), item.ItemArray[1].ToString().Trim());
        }
        rows.Clear();
        rows.Dispose();
      }
    }

    void ReadDetectionServerMap(DbJdbc oracle)
    {
      _DetectionServerMap = new Dictionary<int, string>();
      var rows = oracle.ExecuteRows("select informationmonitorid, monitorname from informationmonitor where isdeleted=0");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _DetectionServerMap.Add(int.Parse(item.ItemArray[0].ToString().Trim()), item.ItemArray[1].ToString().Trim());
        }
        rows.Clear();
        rows.Dispose();
      }
    }

    void ReadIncidentStatusIDs(DbJdbc oracle)
    {
      _IncidentStatusGroupMap = new Dictionary<int, string>();
      // Unlike the status query below, this query does not filter on isdeleted, so deleted status
      // groups still resolve to names.
      var rows = oracle.ExecuteRows("select incidentstatusgroupid, name from incidentstatusgroup");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _IncidentStatusGroupMap.Add(int.Parse(item.ItemArray[0].ToString().Trim()), item.ItemArray[1].ToString().Trim());
        }
        rows.Clear();
        rows.Dispose();
      }

      _IncidentStatusMap = new Dictionary<int, string>();
      rows = oracle.ExecuteRows("select incidentstatusid, name from incidentstatus where isdeleted=0");
      if (rows != null)
      {
        foreach (DataRow item in rows.Rows)
        {
          _IncidentStatusMap.Add(int.Parse(item.ItemArray[0].ToString().Trim()), item.ItemArray[1].ToString().Trim());
        }
        rows.Clear();
        rows.Dispose();
      }
    }
  



    /// <summary>
    /// Each row gets a fresh instance whose fields start as null. TryGetValue writes straight into
    /// these fields through out arguments.
    /// </summary>
    struct RoleEntity
    {
      public string Role;
      public string IncidentAttribute;
      public string Condition;
      public string Value;
      public string Type;
    }


    }
}
