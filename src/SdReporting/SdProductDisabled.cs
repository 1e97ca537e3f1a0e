/*
 * Persists disabled state for a list of product short names when the RealmWriter base runs OnAdd.
 * Each name is looked up by primary key, and missing records are skipped. Each found record is
 * marked disabled and hidden, then yielded to the writer.
 */
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Realms;
using static Diag.SdOs;

namespace Diag;

internal class SdProductDisabled : RealmWriter
{
    private readonly List<string> _updateSdProds;

    protected override IEnumerable<RealmObject> OnAdd(Realm realm, PlatformId platformId)
    {
        foreach (var productShortName in _updateSdProds)
        {
            var sdProd = realm.Find<SdProduct>(productShortName);
            if (sdProd is not { })
            {
                continue;
            }

            sdProd.IsDisabled = true;
            sdProd.IsDisplayed = false;
            yield return sdProd;
        }
    }
    
    public SdProductDisabled(List<string> updateSdProds)
    {
        _updateSdProds = updateSdProds;
    }
}
