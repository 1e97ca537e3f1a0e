using System;
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Portable.Xaml.Markup;

namespace Diag.Collect.Product
{
	/// <summary>
	/// The product detection script (a XAML resource such as
	/// Diag.Collect.Win.Scripts.DetectWinProducts.xaml): the list of products the tool knows.
	/// DetectService calls Detect, then Convert to get one Diag.Product per entry.
	/// </summary>
	[ContentProperty(nameof(Products))]
	public class DetectProducts
	{
		UserData _userData;

		public List<DetectProduct> Products { get; } = new List<DetectProduct>();

		public void Init(UserData userData)
		{
			_userData = userData;
		}

		/// <summary>
		/// Runs each entry's detection in script order; a failing entry counts as not installed.
		/// </summary>
		public void Detect()
		{
			foreach (var detectProduct in Products)
			{
				try
				{
					detectProduct.Detect(_userData);
				}
				catch (Exception e)
				{
					LogFile.Current.Write(e, $"Detect product: {detectProduct.ProductShortName}");
				}
				LogFile.Current.Write($"Detect product: {detectProduct.ProductShortName}, installed: {detectProduct.IsInstalled}, version: {detectProduct.VersionDotted}");
			}
		}

		/// <summary>
		/// Builds the products from the detection results and writes their SdProduct rows. After a
		/// reboot the rows written before it are read back instead (they keep the disabled flags),
		/// and nothing is written; an entry with no row is left out.
		/// </summary>
		public List<Diag.Product> Convert(bool isReboot)
		{
			var sdProducts = new List<SdProduct>();

			if (isReboot)
			{
				using (var dbReader = _userData.DbConfig.GetDbReader())
				{
					foreach (var detectProduct in Products)
					{
						var sdProduct = dbReader.Find<SdProduct>(detectProduct.ProductShortName.ToString());
						if (sdProduct != null)
						{
							sdProducts.Add(sdProduct.Clone());
						}
					}
				}
			}
			else
			{
				foreach (var detectProduct in Products)
				{
					// An entry without a product class only tells that something is present, so its
					// row is written only when it is installed.
					if (string.IsNullOrEmpty(detectProduct.InitFileResource) && !detectProduct.IsInstalled) continue;
					var sdProduct = detectProduct.ToSdProduct();
					sdProducts.Add(sdProduct);
					// The row written is a copy, so the product keeps an object of its own.
					DbWrite.Enqueue(sdProduct.Clone());
				}
				DbWrite.Add(_userData.DbConfig, true);
			}

			var products = new List<Diag.Product>();
			foreach (var sdProduct in sdProducts)
			{
				try
				{
					var product = Diag.Product.CreateFromDll(sdProduct);
					if (product != null)
					{
						products.Add(product);
					}
					else
					{
						LogFile.Current.Write($"No product class for: {sdProduct.ProductShortNameStr}, InitFileResource: {sdProduct.InitFileResource}");
					}
				}
				catch (Exception e)
				{
					LogFile.Current.Write(e, $"Create product: {sdProduct.ProductShortNameStr}");
				}
			}
			return products;
		}
	}
}
