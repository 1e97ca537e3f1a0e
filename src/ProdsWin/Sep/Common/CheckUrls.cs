/*
 * Tests a fixed table of network endpoints for either the SepAgent or the SepConsole product and
 * writes one result per endpoint. OnExecute picks the product's Current object from
 * ProductShortName and keeps only the Urls entries whose audience list contains that name. It then
 * runs each checker's Test, stamps the checker with Group and enqueues the NetUrlCheck it builds
 * into userData.DbConfig. ComponentTitle makes the same agent-or-console choice to build the
 * progress title. Cancellation returns a canceled result; any other exception is logged against
 * this command and returned as an error, and entries already enqueued are not removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Diag.Collect.Cmds;
using Diag.Collect.Products.Win.Sep.Agent;
using Diag.Collect.Products.Win.Sep.Console;
using Diag.Database;
using static Diag.Database.Models.Network.NetUrlCheck.Enums;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Common
{
		public class CheckUrls : DbWriteCmd
		{
				#region Unique

				public override string NameSpace
				{
						get
						{
								// The namespace comes from a freshly built ObjectName rather than
								// from a stored field.
								ObjectName name = new ObjectName();
								return name.Namespace;
						}
				}

				public override Unique Unique => Unique.ProcessUnique;

				#endregion

				#region InitialTitle

				/// <summary>
				/// The title reads from the Current instance of whichever product ComponentTitle
				/// picks, so that product must already have been constructed.
				/// </summary>
				protected override string InitialTitle => $"Checking Urls for {ComponentTitle}";

				#endregion

				#region ComponentTitle

				private string ComponentTitle
				{
						get
						{
								// Only SepAgent takes the agent title; every other short name, not
								// just SepConsole, falls through to the console product.
								if (ProductShortName == ProductName.ProductShortName.SepAgent)
								{
										return EpAgent.Current.SdProduct.ProductTitle;
								}
								return EpConsole.Current.SdProduct.ProductTitle;
						}
				}

				#endregion

				#region OnExecute

				protected override CmdResult OnExecute(UserData userData, Diag.Script.Message message)
				{
						try
						{
								// The choice matches ComponentTitle: SepAgent maps to
								// EpAgent.Current, and anything else maps to EpConsole.Current.
								if (ProductShortName == ProductName.ProductShortName.SepAgent)
								{
										_product = EpAgent.Current;
								}
								else
								{
										_product = EpConsole.Current;
								}

								// Filtering on the audience list gives 37 of the 51 entries for
								// SepAgent and 32 for SepConsole. A short name found in neither
								// list matches no entry and writes nothing.
								foreach (UrlChecker value in Urls.FindAll(p => p.ProductShortNames.Contains(ProductShortName)))
								{
										// Test receives the chosen product's own short name, taken
										// from its SdProduct, rather than the command's
										// ProductShortName.
										value.Test(_product.SdProduct.ProductShortName);
										// Group is copied onto each checker before the record is
										// built, so every written check carries the caller's
										// grouping.
										value.Group = Group;
										userData.DbConfig.Enqueue(value.CreateNetUrlCheck());
								}

								return CmdResult.Ok();
						}
						catch (OperationCanceledException)
						{
								return CmdResult.Canceled();
						}
						catch (Exception e)
						{
								// Other failures stop the loop at the failing entry, and the
								// exception message becomes the command's error text.
								e.LogDatabase(this);
								return CmdResult.ErrorExceptionReported(e.Message);
						}
				}

				#endregion

				#region Urls

				/// <summary>
				/// A new list of new checkers is built on each read, so results that Test and Group
				/// store on a checker never carry over to another execution or another command.
				/// </summary>
				private static List<UrlChecker> Urls
				{
						get
						{
								List<ProductName.ProductShortName> agent = new List<ProductName.ProductShortName>
								{
										ProductName.ProductShortName.SepAgent
								};
								List<ProductName.ProductShortName> console = new List<ProductName.ProductShortName>
								{
										ProductName.ProductShortName.SepConsole
								};
								// This list holds both short names, so an entry built with it
								// passes the filter for either product.
								List<ProductName.ProductShortName> consoleAgent = new List<ProductName.ProductShortName>();
								consoleAgent.AddRange(agent);
								consoleAgent.AddRange(console);

								// Each entry gives a name, an audience list, an address, a
								// description, a comparison type and the expected text. Some
								// entries add initializers that set Method to POST or turn on
								// response trimming. The name "ent-shasta-rrs" appears twice with
								// separate agent and console audiences and descriptions, so each
								// product sees exactly one of the two.
								List<UrlChecker> urlCheckers = new List<UrlChecker>
								{
										new UrlChecker("ent-shasta-rrs", agent, "https://ent-shasta-rrs.alvovio.com",
												"Alvovio reputation servers", CheckByType.ResponseEquals,
												"400 Bad Request: Unsupported request keyword"),
										new UrlChecker("telemetry", console, "https://telemetry.minetia.com",
												"Telemetry", CheckByType.ResponseTrimmedEquals,
												"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">"),
										new UrlChecker("tses", consoleAgent, "https://tses.minetia.com",
												"Alvovio Endpoint Telemetry Information (SETI)", CheckByType.TextContains,
												"OK") { IsResponseTrimmed = true },
										new UrlChecker("ent-shasta-mr-clean", agent, "https://ent-shasta-mr-clean.alvovio.com",
												"Sample telemetry submissions", CheckByType.StatusCode, "MethodNotAllowed"),
										new UrlChecker("central.ss.crsi", agent, "https://central.ss.crsi.alvovio.com",
												"Sample telemetry submissions", CheckByType.TextContains, TimeStamp),
										new UrlChecker("central.nrsi", agent, "https://central.nrsi.alvovio.com",
														"Sample telemetry submissions", CheckByType.TextContains,
														TimeStamp),
										new UrlChecker("central.avsi", agent, "https://central.avsi.alvovio.com",
														"Sample telemetry submissions", CheckByType.TextContains, TimeStamp),
										new UrlChecker("central.b6.crsi", agent, "https://central.b6.crsi.alvovio.com",
												"Sample telemetry submissions", CheckByType.TextContains,
												TimeStamp),
										new UrlChecker("central.crsi", agent, "https://central.crsi.alvovio.com",
												"Sample telemetry submissions", CheckByType.TextContains, TimeStamp),
										new UrlChecker("shasta-clt.alvovio.com", agent, "https://shasta-clt.alvovio.com",
												"Ping submissions", CheckByType.TextContains, TimeStamp)
												{ Method = "POST" },
										new UrlChecker("stnd-avpg.crsi", agent, "https://stnd-avpg.crsi.alvovio.com",
												"Ping submissions", CheckByType.TextContains, TimeStamp) { Method = "POST" },
										new UrlChecker("avs-avpg.crsi", agent, "https://avs-avpg.crsi.alvovio.com",
												"Ping submissions", CheckByType.TextContains, TimeStamp) { Method = "POST" },
										new UrlChecker("stnd-ipsg.crsi", agent, "https://stnd-ipsg.crsi.alvovio.com",
												"Ping submissions", CheckByType.TextContains, TimeStamp) { Method = "POST" },
										new UrlChecker("bash-avpg.crsi", agent, "https://bash-avpg.crsi.alvovio.com",
												"Ping submissions", CheckByType.TextContains, TimeStamp) { Method = "POST" },
										new UrlChecker("sp.cwfservice", agent, "https://sp.cwfservice.net",
														"Web pulse reputation server", CheckByType.TextContains,
														"<Result><Code>00204000</Code><DirC>5A</DirC></Result>")
												{ IsResponseFullyTrimmed = true },
										new UrlChecker("tus1gwynwapex01", agent, "https://tus1gwynwapex01.alvovio.com",
												"Client Authentication Token (CAT) submissions", CheckByType.TextContains,
												"<meta http-equiv=\"refresh\" content=\"0; url=http://www.alvovio.com/\" />")
												{ Method = "POST" },
										new UrlChecker("faults.qalabs", agent, "https://faults.qalabs.alvovio.com",
												"PelvetroQual", CheckByType.TextContains, NotAllowedFullTrim)
												{ Method = "POST", IsResponseFullyTrimmed = true },
										new UrlChecker("faults", agent, "https://faults.alvovio.com", "PelvetroQual",
												CheckByType.TextContains, NotAllowedFullTrim)
										{ Method = "POST", IsResponseFullyTrimmed = true },
										new UrlChecker("linux-repo", agent, "https://linux-repo.us.securitycloud.alvovio.com",
												"Linux Agent", CheckByType.TextContains,
												"<?xmlversion='1.0'encoding='UTF-8'?><ListBucketResultxmlns='http://doc.s3.amazonaws.com/2006-03-01'><Name>us-east1-bcom-ses-prod-dcs-agent-content</Name>")
												{ IsResponseFullyTrimmed = true },
										new UrlChecker("usea1.r3", consoleAgent,
												"https://usea1.r3.securitycloud.alvovio.com", "Alvovio Cloud API gateway",
												CheckByType.TextContains, NotFoundStartsWithEn)
												{ IsResponseFullyTrimmed = true },
										new UrlChecker("euws1.r3", consoleAgent,
												"https://euws1.r3.securitycloud.alvovio.com", "Alvovio Cloud API gateway",
												CheckByType.TextContains, NotFoundStartsWithEn)
												{ IsResponseFullyTrimmed = true },
										new UrlChecker("inso1.r3", consoleAgent,
												"https://inso1.r3.securitycloud.alvovio.com", "Alvovio Cloud API gateway",
												CheckByType.TextContains, NotFoundStartsWithEn)
												{ IsResponseFullyTrimmed = true },
										new UrlChecker("us.spoc.securitycloud", consoleAgent,
												"https://us.spoc.securitycloud.alvovio.com", "Cloud notification service (SPOC)",
												CheckByType.TextContains, "<RestError>"),
										new UrlChecker("eu.spoc.securitycloud", consoleAgent,
												"https://eu.spoc.securitycloud.alvovio.com", "Cloud notification service (SPOC)",
												CheckByType.TextContains, "<RestError>"),
										new UrlChecker("in.spoc.securitycloud", consoleAgent,
												"https://in.spoc.securitycloud.alvovio.com", "Cloud notification service (SPOC)",
												CheckByType.TextContains, "<RestError>"),
										new UrlChecker("storage.googleapis", consoleAgent, "https://storage.googleapis.com",
												"Cloud storage services", CheckByType.TextContains,
												"<?xml version='1.0' encoding='UTF-8'?><Error><Code>MissingSecurityHeader</Code><Message>Your request was missing a required header.</Message><Details>Authorization</Details></Error>"),
										new UrlChecker("uploads.sep", consoleAgent,
												"https://uploads.sep.securitycloud.alvovio.com", "Cloud storage services",
												CheckByType.TextContains, "{\"error\":{\"code\":404,\"details\""),
										new UrlChecker("uploads.sep.eu", consoleAgent,
												"https://uploads.sep.eu.securitycloud.alvovio.com", "Cloud storage services",
												CheckByType.TextContains, "{\"error\":{\"code\":404,\"details\""),
										new UrlChecker("uploads.sep.in", consoleAgent,
												"https://uploads.sep.in.securitycloud.alvovio.com", "Cloud storage services",
												CheckByType.TextContains, "{\"error\":{\"code\":404,\"details\""),
										new UrlChecker("uploads.sep.securitycloud", consoleAgent,
												"https://uploads.sep.securitycloud.alvovio.com", "Cloud storage services",
												CheckByType.TextContains,
												"{\"error\":{\"code\":404,\"details\":[{\"reason\":\"Not Found\",\"metadata\":{\"requestId\":"),
										new UrlChecker("ws.securitycloud", consoleAgent, "https://ws.securitycloud.alvovio.com",
												"Live Shell", CheckByType.TextContains, TimeStamp),
										new UrlChecker("bds.securitycloud", consoleAgent,
												"https://bds.securitycloud.alvovio.com", "Live Shell",
												CheckByType.TextContains, TimeStamp),
										new UrlChecker("ws.eu.securitycloud", consoleAgent,
												"https://ws.eu.securitycloud.alvovio.com", "Live Shell",
												CheckByType.TextContains, TimeStamp),
										new UrlChecker("bds.eu.securitycloud", consoleAgent,
												"https://bds.eu.securitycloud.alvovio.com", "Live Shell",
												CheckByType.TextContains, TimeStamp),
										new UrlChecker("ws.in.securitycloud", consoleAgent,
												"https://ws.in.securitycloud.alvovio.com", "Live Shell",
												CheckByType.TextContains, TimeStamp),
										new UrlChecker("bds.in.securitycloud", consoleAgent,
												"https://bds.in.securitycloud.alvovio.com", "Live Shell",
												CheckByType.TextContains, TimeStamp),
										new UrlChecker("https.cdn.sepmobile", agent,
												"https://cdn.sepmobile.securitycloud.alvovio.com", "Network Integrity",
												CheckByType.TextContains, "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>"),
										new UrlChecker("mitm.sepmobile", agent,
												"https://mitm.sepmobile.securitycloud.alvovio.com", "Network Integrity",
												CheckByType.TextContains, "great success"),
										new UrlChecker("IPLendpoint1", console,
												"https://services-prod.alvovio.com/service/IPLService.serviceagent/IPLendpoint1",
												"Licensing", CheckByType.TextContains,
												"<!DOCTYPEhtml><htmlclass=\"ltr\"dir=\"ltr\"") { IsResponseFullyTrimmed = true },
										new UrlChecker("security-center", console,
												"https://www.minetia.com/support/security-center", "Endpoint Protection Manager Windows definitions 'Latest from Alvovio'",
												CheckByType.ResponseTrimmedEquals, "Alvovio Security Center"),
										new UrlChecker("alvovio", console,
												"https://www.alvovio.com", "Endpoint Protection Manager Windows definitions 'Latest from Alvovio'",
												CheckByType.ResponseTrimmedEquals, "www.minetia.com/products/cybersecurity"),
										new UrlChecker("defstats.xml", console,
												"https://www.alvovio.com/avcenter/venc/auto/defstats.xml", "Endpoint Protection Manager Windows definitions \"Latest from Alvovio",
												CheckByType.ResponseTrimmedEquals, "<defstats>"),
										new UrlChecker("sep.securitycloud", console,
												"https://sep.securitycloud.alvovio.com", "ICDm cloud console",
												CheckByType.ResponseTrimmedEquals, "/v2/landing"),
										new UrlChecker("sep.eu.securitycloud", console,
												"https://sep.eu.securitycloud.alvovio.com", "ICDm cloud console",
												CheckByType.ResponseTrimmedEquals, "/v2/landing"),
										new UrlChecker("sep.in.securitycloud", console,
												"https://sep.in.securitycloud.alvovio.com", "ICDm cloud console",
												CheckByType.ResponseTrimmedEquals, "/v2/landing"),
										new UrlChecker("avagoext.okta", console,
												"https://avagoext.okta.com", "ICDm cloud console",
												CheckByType.ResponseTrimmedEquals, "avagoext.okta.com"),
										new UrlChecker("accounts.saas", console,
													"https://accounts.saas.minetiacloud.com", "ICDm cloud console",
													CheckByType.ResponseTrimmedEquals, "/resources/ccportal/"),
										new UrlChecker("api.sep", console,
											"https://api.sep.securitycloud.alvovio.com", "SES Cloud Management API gateway",
											CheckByType.ResponseTrimmedEquals, "Unable to identify proxy for host"),
										new UrlChecker("api.sep.eu", console,
											"https://api.sep.eu.securitycloud.alvovio.com", "SES Cloud Management API gateway",
											CheckByType.ResponseTrimmedEquals, "Unable to identify proxy for host"),
										new UrlChecker("api.sep.in", console,
											"https://api.sep.in.securitycloud.alvovio.com", "SES Cloud Management API gateway",
											CheckByType.ResponseTrimmedEquals, "Unable to identify proxy for host"),
										new UrlChecker("ent-shasta-rrs", console, "https://ent-shasta-rrs.alvovio.com",
												"Agent installation package download", CheckByType.TextContains,
												"400 Bad Request: Unsupported request keyword")
								};

								return urlCheckers;
						}
				}

				#endregion

				public CheckUrls()
				{
				}

				#region Fields

				/// <summary>
				/// This is assigned at the start of each OnExecute and is read only within that
				/// call.
				/// </summary>
				private Diag.Product _product;

				/// <summary>
				/// The expected page is written with all whitespace removed, and both checkers that
				/// use it set IsResponseFullyTrimmed.
				/// </summary>
				private const string NotAllowedFullTrim =
						"<html><head><title>405NotAllowed</title></head><body><center><h1>405NotAllowed</h1></center><hr><center>nginx</center></body></html>";

				private const string NotFoundFullTrim =
						"<html><head><title>404NotFound</title></head><body><center><h1>404NotFound</h1></center><hr><center>nginx</center></body></html>";

				/// <summary>
				/// Only the key and the colon are given, so the varying timestamp value is never
				/// part of the expected text.
				/// </summary>
				private const string TimeStamp = "{\"timestamp\":";

				/// <summary>
				/// This holds only the opening of the page and is written without whitespace. All
				/// three checkers that use it set IsResponseFullyTrimmed.
				/// </summary>
				private const string NotFoundStartsWithEn =
						"<htmllang=\"en\"><head><metacharset=\"utf-8\"><title>404-PageNotFound</title>";

				#endregion

				#region Group

				/// <summary>
				///   Use this to group urls for reports that run multiple CheckUrls types
				/// </summary>
				public string Group { get; set; }

				#endregion
				
		}
}
