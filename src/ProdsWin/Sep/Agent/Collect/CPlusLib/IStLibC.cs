/*
 * A contract that hands out IntPtr results for values, value sets and settings looked up by path,
 * each with a matching Delete method, plus a load check and a file call that fills a caller
 * buffer.
 */
using System;
using static Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc.CcDtoHelper;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib {
    public interface IStLibC {
        int DecryptSepDatFile(string fileName, byte[] outData, int maxSize);
        IntPtr GetCcValue(string path, string name, CcValueType type);
        IntPtr GetCcValues(string path);
        IntPtr GetCcSettings(string path);
        void DeleteCcSettings(IntPtr intPtr);
        void DeleteCcValue(IntPtr intPtr);
        void DeleteCcValues(IntPtr intPtr);
        bool IsLoaded();
    }
}
