using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Policy
{
    /// <summary>
    /// Reads the cloud policies a cloud-enrolled agent keeps in its Cc settings store: one child
    /// key per policy, named after the policy, holding its Version, Received time and Json.
    /// </summary>
    internal static class CloudPolicy
    {
        private const string CloudPoliciesPath = @"SEP\CloudPolicies";

        /// <summary>
        /// is32Bit picks the native library of that bitness (StLibC4, else StLibC5). Never throws:
        /// a library that does not load or a failed read gives IsOk false with the error text.
        /// </summary>
        public static CloudPoliciesDto Create(bool is32Bit)
        {
            try
            {
                IStLibC lib = is32Bit ? new StLibC4() : new StLibC5();

                var names = ReadNames(lib, CloudPoliciesPath, out var error);
                if (names == null)
                {
                    return new CloudPoliciesDto { IsOk = false, ErrorMessage = error };
                }

                var policies = new List<CloudPolicyDto>();
                foreach (var name in names)
                {
                    var values = ReadValues(lib, CloudPoliciesPath + @"\" + name, out error);
                    if (values == null)
                    {
                        return new CloudPoliciesDto { IsOk = false, ErrorMessage = error };
                    }

                    var policy = new CloudPolicyDto { Name = name };
                    foreach (var value in values)
                    {
                        switch (value.Name)
                        {
                            case "Version":
                                policy.Version = value.ValueStr;
                                break;
                            case "Received":
                                policy.Received = DateTimeOffset.FromFileTime((long)value.ULong);
                                break;
                            case "Json":
                                policy.Json = value.String;
                                break;
                        }
                    }
                    policies.Add(policy);
                }

                return new CloudPoliciesDto { IsOk = true, CloudPolicies = policies };
            }
            catch (Exception ex)
            {
                return new CloudPoliciesDto { IsOk = false, ErrorMessage = ex.Message };
            }
        }

        private static List<string> ReadNames(IStLibC lib, string path, out string error)
        {
            var handle = lib.GetCcSettings(path);
            try
            {
                if (handle == IntPtr.Zero)
                {
                    error = $"GetCcSettings {path} returned NULL";
                    return null;
                }

                var native = Marshal.PtrToStructure<CcNativeSettings>(handle);
                error = native.Error;
                return native.ResultCode == (int)CcResultCode.Ok ? native.ReadNames() : null;
            }
            finally
            {
                lib.DeleteCcSettings(handle);
            }
        }

        private static List<CcNativeValue> ReadValues(IStLibC lib, string path, out string error)
        {
            var handle = lib.GetCcValues(path);
            try
            {
                if (handle == IntPtr.Zero)
                {
                    error = $"GetCcValues {path} returned NULL";
                    return null;
                }

                var native = Marshal.PtrToStructure<CcNativeValues>(handle);
                error = native.Error;
                return native.ResultCode == (int)CcResultCode.Ok ? native.ReadValues() : null;
            }
            finally
            {
                lib.DeleteCcValues(handle);
            }
        }
    }
}
