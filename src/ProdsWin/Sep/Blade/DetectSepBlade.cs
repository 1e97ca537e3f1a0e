/*
 * Extends the plugin detection with blade-specific work. IsDetected first runs the base check, and
 * only when that succeeds does it read INSTALLDIR64 from the PathExpansionMap key. It copies
 * SepBladeIsolate into that folder's parent and then replaces the reported version with a product
 * version read through SepLib. A missing key or value returns the base result with no copy and no
 * version lookup.
 */
using System;
using System.IO;

using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using static Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc.CcDtoHelper;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Detect;
using Diag.Database.Models.Win;
using Diag.Lib;
using RegValue = Diag.Collect.Win.Api.Registry.RegValue;

using CCVD = Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc.CcValueDto;

namespace Diag.Collect.Products.Win.Sep.Blade
{
		public class DetectSepBlade : DetectEasPlugin
		{
				#region IsDetected

				public override (bool Detected,
						string Version) IsDetected(UserData userData)
				{
						 (bool IsDetected, string Version) detected = base.IsDetected(userData);
						// When the base detection fails, its result is returned unchanged and no
						// registry read or copy takes place.
						if (!detected.IsDetected)
						{
								return detected;
						}

						try
						{
								using (RegKey key = RegKey.Open(OsRedirection.Key64, PathExpansionMap))
								{
										if (key == null)
										{
												return detected;
										}

										RegValue installDir = key.GetValue("INSTALLDIR64");
										if (installDir == null)
										{
												return detected;
										}

										// GetDirectoryName drops the last segment, so "C:\A\B"
										// gives "C:\A" and "C:\A\B\" gives "C:\A\B".
										string installed = Path.GetDirectoryName(installDir.StringValue);
										SepBladeIsolate.Copy(userData.ExecutionDir, installed);
								}

								CCVD value = SepLib.GetCcValue(@"SyvenorPlatformDefs\Features\release_manager\releases\release0_sep", "3 product_ver",
										CcValueType.String);
								// The version is overwritten only when the lookup succeeds; on
								// error the base version is kept.
								if (!value.IsError)
								{
										detected.Version = value.ValueStr;
								}

								return detected;
						}
						catch (Exception e)
						{
								// An exception from the copy or the lookup is logged, and the
								// detection result is returned as it stood when the exception
								// occurred.
								LogFile.Current.Write(e);
						}

						return detected;
				}

				#endregion
		}
}
