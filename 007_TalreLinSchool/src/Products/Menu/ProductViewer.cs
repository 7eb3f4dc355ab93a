/*
 * Shows one button per product in a bundle and raises onProductSelected with a product when its
 * button is clicked. Initialize rebuilds the buttons from the bundle, and DoWithSelected shows the
 * view and runs a callback once. Dispose detaches the click handlers, both on destroy and when the
 * menu launches a product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using valrovia.ViewSystem;
using Zenject;

namespace TalreLin.School.Products.Menu
{
	public class ProductViewer : valrovia.ViewSystem.View, IDisposable
	{
		[SerializeField, Inject(Optional = true)]
		private ProductBundle productBundle;

		[SerializeField] private Text title;
		[SerializeField] private Transform buttonContainer;
		[SerializeField] private ProductChoiceButton buttonPrefab;
		[SerializeField] private bool initializeOnStart;
		
		/// <summary>
		/// Recomputed on every use from the container's current children.
		/// </summary>
		private IEnumerable<ProductChoiceButton> Buttons =>
			buttonContainer.Cast<Transform>().Select(child => child.GetComponent<ProductChoiceButton>());

		public event Action<Product> onProductSelected;

		public ProductBundle Bundle
		{
			get => productBundle;
			set => productBundle = value;
		}

		public string Title
		{
			get => title.text;
			set => title.text = value;
		}

		public override void Start()
		{
			base.Start();
			if (initializeOnStart)
			{
				Initialize();
			}
		}

		void OnDestroy()
		{
			Dispose();
		}

		public void DoWithSelected(string title, Action<Product> action)
		{
			Title = title;
			SetVisible(true);
			// The callback runs once, because the handler removes itself after the first
			// selection. Hiding the view without a selection removes it as well, and this method
			// does not hide the view.
			onProductSelected += OnProductSelected;
			base.OnVisibleChange += OnVisibleChange;
			return;

			void OnVisibleChange(IView obj)
			{
				if (!obj.Visible)
				{
					onProductSelected -= OnProductSelected;
					base.OnVisibleChange -= OnVisibleChange;
				}
			}

			void OnProductSelected(Product product)
			{
				onProductSelected -= OnProductSelected;
				action(product);
			}
		}
		
		public void Initialize(ProductBundle productBundle)
		{
			this.productBundle = productBundle;
			Initialize();
		}
		
		public void Initialize()
		{
			foreach (var button in Buttons)
			{
				// Previous buttons are destroyed before new ones are created, so calling
				// Initialize again gives one button per product rather than duplicates.
				Destroy(button.gameObject);
			}
			foreach (var product in Bundle.Products)
			{
				var button = Instantiate(buttonPrefab, buttonContainer);
				button.Product = product;
				button.Text = GetProductChoiceButtonName(product);
				button.transform.localScale = Vector3.one;
				button.onClick += OnProductChoiceButtonClicked;
			}
		}

		private void OnProductChoiceButtonClicked(ProductChoiceButton button)
		{
			onProductSelected?.Invoke(button.Product);
		}
		
		private string GetProductChoiceButtonName(IProductInfo product)
		{
			// A product with a null name gets an empty label.
			return product.Name ?? "";
		}

		public void Dispose()
		{
			foreach (var button in Buttons)
			{
				button.onClick -= OnProductChoiceButtonClicked;
			}
		}
	}
}
