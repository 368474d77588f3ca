/*
 * A WPF control that draws each discovered application, and each deployed package from other
 * sources, as a 2×2 black square on a canvas. Each square moves over two seconds into the screen
 * region for its state. Loaded renders the applications already present and then follows
 * ListChanged to add or re-place squares. Status changes on the model add the deployed packages
 * once matching starts or discovery completes. Two dictionaries map models to squares, and
 * state_indices hands out the next grid slot in each region. Handlers that may run off the UI
 * thread re-invoke themselves through the Dispatcher first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
	/// <summary>
	/// This control displays the discovered applications visually.  Show boxes representing discovered applications moving around a region of the
	/// screen into 'buckets' when their state changes.
	/// </summary>
	public partial class VisualiseDiscoveredApplicationsControl : UserControl
	{
		#region Data types
		/// <summary>
		/// Holds the deployed packages model for the lifetime of the control; it has no logic of
		/// its own.
		/// </summary>
		class DeployedPackagesViewModel
		{
			DeployedPackagesModel _model;

			public DeployedPackagesViewModel(DeployedPackagesModel model)
			{
				this._model = model;
			}

			public DeployedPackagesModel Model
			{
				get { return _model; }

				set { _model = value; }
			}
		}

		class RenderedApp
		{
			public enum StateEnum
			{
				Unknown,
				Discovered,
				Managed,
				DiscoveredAndManaged,
				DiscoveredWithPossibleManaged
			}

			/// <summary>
			/// A non-empty ManagedPackage takes precedence over MatchedPackages; with neither the
			/// result is Discovered, so this method never returns Unknown or Managed.
			/// </summary>
			public static StateEnum CalculateState(DiscoveredApplicationViewModel app)
			{
				StateEnum state = StateEnum.Discovered;
				if ((app.ManagedPackage != null) && (app.ManagedPackage.Count > 0))
				{
					state = StateEnum.DiscoveredAndManaged;
				}
				else if ((app.MatchedPackages != null) && (app.MatchedPackages.Count > 0))
				{
					state = StateEnum.DiscoveredWithPossibleManaged;
				}

				return state;
			}

			public Rectangle rect;
			public Storyboard storyboard;
			public StateEnum state;
			/// <summary>
			/// Set for deployed-package squares from whether the package's StickyApplicationId has
			/// a value.
			/// </summary>
			public bool? IsImported;
		}
		#endregion


		#region Fields and Properties

		private DiscoveredApplicationsViewModel _model;
		private DeployedPackagesViewModel _deployed_packages_view_model;
		private Dictionary<TokenizedDeployedPackage, RenderedApp> _rendered_deployed_pkgs = new Dictionary<TokenizedDeployedPackage, RenderedApp>();

		private Dictionary<DiscoveredApplicationViewModel, RenderedApp> _rendered_apps = new Dictionary<DiscoveredApplicationViewModel, RenderedApp>();
		/// <summary>
		/// Next free slot per state region; it only grows until a resize clears it and re-places
		/// every square from slot zero.
		/// </summary>
		private Dictionary<RenderedApp.StateEnum, int> state_indices = new Dictionary<RenderedApp.StateEnum, int>();

		private PropertyChangedEventHandler _prop_changed_handler;
		private ListChangedEventHandler _list_changed_handler;
		#endregion


		#region Constructors
		/// <summary>
		/// PropertyChanged is subscribed here, but the list subscription waits for Loaded so that
		/// existing items are rendered first.
		/// </summary>
		public VisualiseDiscoveredApplicationsControl(DiscoveredApplicationsViewModel model, DeployedPackagesModel deployed_packages_model)
		{
			this._model = model;

			_prop_changed_handler = new PropertyChangedEventHandler(_model_PropertyChanged);
			_model.PropertyChanged += _prop_changed_handler;

			this.InitializeComponent();

			this.DataContext = _model;

			_deployed_packages_view_model = new DeployedPackagesViewModel(deployed_packages_model);
		}
		#endregion




		#region Methods
		void _model_PropertyChanged ( object sender, PropertyChangedEventArgs e )
		{
			// Dispatcher.Invoke is synchronous, so the raising thread blocks until the UI thread
			// has handled the change.
			if (Dispatcher.Thread != Thread.CurrentThread)
			{
				this.Dispatcher.Invoke(new Action(() => _model_PropertyChanged(sender, e)));
				return;
			}

			switch (e.PropertyName)
			{
				case "Status":
					// Deployed packages are added only once, while _rendered_deployed_pkgs is
					// empty; if none qualify the count stays zero and a later matching status
					// tries again.
					if ((_model.Status == "Looking for likely matches for each discovered application") || (_model.Status == "Complete"))
					{
						if (_rendered_deployed_pkgs.Count == 0)
						{
							AddDeployedPackages();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Skips packages from the current discovery source, and packages that are already the
		/// ManagedPackage of a rendered application, so the same package is not drawn twice.
		/// </summary>
		void AddDeployedPackages()
		{
			foreach (var pkg in _deployed_packages_view_model.Model.Packages)
			{
				if (pkg.Package.Source != _model.Model.Discoverer.SourceName)	// Only display packages that did not come from this discovery source
				{
					if ( ! _rendered_apps.Keys.Any(app2 => ((app2.Model.ManagedPackage != null) && (app2.Model.ManagedPackage.Package == pkg.Package))))
					{
						Rectangle rect = new Rectangle();

						rect.Fill = new SolidColorBrush(Colors.Black);
						rect.Height = 2.0;
						rect.Width = 2.0;
						// The name must start with a letter to be valid, and it is registered so
						// the storyboard can find the rectangle by name in this control's
						// namescope.
						rect.Name = "a" + Guid.NewGuid().ToString().Replace("-", "");

						RegisterName(rect.Name, rect);
						RegisterName(rect.Name + "_brush", rect.Fill);
						canvas.Children.Add(rect);

						RenderedApp app = new RenderedApp();
						app.rect = rect;
						app.storyboard = new Storyboard();

						_rendered_deployed_pkgs.Add(pkg, app);

						// Start position is a random x within the canvas width at y = 10; before
						// layout ActualWidth is 0, and Next(0) returns 0.
						Random rnd = new Random((int) DateTime.Now.Ticks);
						double x = rnd.Next((int) canvas.ActualWidth);
						double y = 10;

						rect.SetValue(Canvas.LeftProperty, x);
						rect.SetValue(Canvas.TopProperty, y);

						CategoriseDeployedPackage(pkg);
					}
				}
			}
		}

		/// <summary>
		/// Deployed packages always go to the Managed region. The old animation is stopped and
		/// cleared before new ones are added, and Begin with isControllable true lets Stop and
		/// GetCurrentProgress act on it later.
		/// </summary>
		private void CategoriseDeployedPackage(TokenizedDeployedPackage pkg)
		{
			RenderedApp app;

			if (_rendered_deployed_pkgs.TryGetValue(pkg, out app))
			{
				app.storyboard.Stop(this);
				app.storyboard.Children.Clear();

				app.IsImported = pkg.Package.StickyApplicationId.HasValue;
				app.state = RenderedApp.StateEnum.Managed;

				ShowState(app);
				app.storyboard.Begin(this, true);
			}
		}

		void AddApplication(DiscoveredApplicationViewModel discovered_app)
		{
			// Same square setup as for deployed packages, but keyed in _rendered_apps and placed
			// by CalculateState.
			Rectangle rect = new Rectangle();

			rect.Fill = new SolidColorBrush(Colors.Black);
			rect.Height = 2.0;
			rect.Width = 2.0;
			rect.Name = "a" + Guid.NewGuid().ToString().Replace("-", "");

			RegisterName(rect.Name, rect);
			RegisterName(rect.Name + "_brush", rect.Fill);
			canvas.Children.Add(rect);

			RenderedApp app = new RenderedApp();
			app.rect = rect;
			app.storyboard = new Storyboard();

			_rendered_apps.Add(discovered_app, app);

			Random rnd = new Random((int) DateTime.Now.Ticks);
			double x = rnd.Next((int) canvas.ActualWidth);
			double y = 10;

			rect.SetValue(Canvas.LeftProperty, x);
			rect.SetValue(Canvas.TopProperty, y);

			CategoriseApplication(discovered_app);
		}

		void DiscoveredApplications_ListChanged ( object sender, ListChangedEventArgs e )
		{
			if (Dispatcher.Thread != Thread.CurrentThread)
			{
				this.Dispatcher.Invoke(new Action(() => DiscoveredApplications_ListChanged(sender, e)));
				return;
			}

			switch (e.ListChangedType)
			{
				// NewIndex locates the added or changed item in the model's list; deletions, moves
				// and resets are ignored, so their squares stay on the canvas.
				case ListChangedType.ItemAdded:
					AddApplication(_model.DiscoveredApplications[e.NewIndex]);
					break;

				case ListChangedType.ItemChanged:
					CategoriseApplication(_model.DiscoveredApplications[e.NewIndex]);
					break;
			}
		}

		private void CategoriseApplication ( DiscoveredApplicationViewModel discovered_app )
		{
			RenderedApp app;

			if (_rendered_apps.TryGetValue(discovered_app, out app))
			{
				RenderedApp.StateEnum state = RenderedApp.CalculateState(discovered_app);

				app.storyboard.Stop(this);
				app.storyboard.Children.Clear();
				app.state = state;

				ShowState(app);
				app.storyboard.Begin(this, true);
			}
		}

		/// <summary>
		/// Picks the next slot in the target region and queues a two-second move there. Each cell
		/// is the square width plus 2. For example, a 2-pixel square gives w = 4, and a 100-wide
		/// region gives 25 boxes per row. Slot 27 then gives column 2 and row 1, so the square
		/// lands at (X + 9, Y + 5). A narrow or empty region is clamped to one box per row. Every
		/// call uses up a slot, even when the same square is only being re-placed.
		/// </summary>
		private void ShowState(RenderedApp app)
		{
			Rect target = GetTargetRect(app.state);

			int item_index = state_indices.ContainsKey(app.state) ? state_indices[app.state] : 0;
			state_indices[app.state] = item_index + 1;

			int w = (int) app.rect.Width + 2;
			int boxes_per_row = (int) target.Width / w;
			if (boxes_per_row < 1)
				boxes_per_row = 1;
			int x1 = item_index % boxes_per_row;
			int y1 = item_index / boxes_per_row;

			double x = target.X + x1 * w + 1;
			double y = target.Y + y1 * w + 1;

			double old_x = (double) app.rect.GetValue(Canvas.LeftProperty);
			double old_y = (double) app.rect.GetValue(Canvas.TopProperty);

			DoubleAnimation left = new DoubleAnimation(old_x, x, new Duration(TimeSpan.FromSeconds(2)));
			DoubleAnimation top = new DoubleAnimation(old_y, y, new Duration(TimeSpan.FromSeconds(2)));

			// Splitting the time evenly between acceleration and deceleration makes the square
			// speed up for the first half of the move and slow down for the second.
			left.AccelerationRatio = 0.5;
			left.DecelerationRatio = 0.5;
			top.AccelerationRatio = 0.5;
			top.DecelerationRatio = 0.5;

			Storyboard.SetTargetName(left, app.rect.Name);
			Storyboard.SetTargetProperty(left, new PropertyPath(Canvas.LeftProperty));

			Storyboard.SetTargetName(top, app.rect.Name);
			Storyboard.SetTargetProperty(top, new PropertyPath(Canvas.TopProperty));

			app.storyboard.Children.Add(left);
			app.storyboard.Children.Add(top);
		}

		/// <summary>
		/// Converts the named layout rectangles into this control's coordinates. Managed uses the
		/// right third of rectManaged, and Discovered uses the left third of rectDiscovered, both
		/// inset by 5. The two combined states fill their own rectangles. Any state without a case
		/// returns an empty Rect at the origin.
		/// </summary>
		private Rect GetTargetRect(RenderedApp.StateEnum state)
		{
			Rect target = new Rect();

			switch (state)
			{
				case RenderedApp.StateEnum.Managed:
					Point point2 = rectManaged.TranslatePoint(new Point(0, 0), this);
					point2.X += 5;

					target.X = point2.X + rectManaged.ActualWidth * 2 / 3;
					target.Y = point2.Y + 5;
					target.Width = rectDiscovered.ActualWidth / 3;
					target.Height = rectDiscovered.ActualHeight - 10;

					break;

				case RenderedApp.StateEnum.Discovered:
					Point point1 = rectDiscovered.TranslatePoint(new Point(0, 0), this);
					point1.X += 5;

					target.X = point1.X;
					target.Y = point1.Y + 5;
					target.Width = rectDiscovered.ActualWidth / 3;
					target.Height = rectDiscovered.ActualHeight - 10;

					break;

				case RenderedApp.StateEnum.DiscoveredAndManaged:
					Point point3 = rectManagedDiscovered.TranslatePoint(new Point(0, 0), this);

					target.X = point3.X;
					target.Y = point3.Y;
					target.Width = rectManagedDiscovered.ActualWidth;
					target.Height = rectManagedDiscovered.ActualHeight - 10;

					break;

				case RenderedApp.StateEnum.DiscoveredWithPossibleManaged:
					Point point4 = rectDiscoveredWithSuggestions.TranslatePoint(new Point(0, 0), this);

					target.X = point4.X;
					target.Y = point4.Y;
					target.Width = rectDiscoveredWithSuggestions.ActualWidth;
					target.Height = rectDiscoveredWithSuggestions.ActualHeight;
					// Shrinks the region by 5 on every side.
					target.Inflate(-5, -5);
					break;
			}

			return target;
		}
		#endregion



		#region Events

		/// <summary>
		/// When the control is hosted in a Windows Forms ElementHost, the form's closing event is
		/// hooked so it can wait for animations. The ContainsKey check stops a repeated Loaded from
		/// adding duplicate keys, which would throw. Calling the status handler directly covers the
		/// case where matching had already begun before this control loaded.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			System.Windows.Interop.HwndSource hwndsrc = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
			if (hwndsrc != null)
			{
				System.Windows.Forms.Integration.ElementHost elem_host = System.Windows.Forms.Control.FromChildHandle(hwndsrc.Handle) as System.Windows.Forms.Integration.ElementHost;
				elem_host.FindForm().FormClosing += VisualiseDiscoveredApplicationsControl_FormClosing;
			}
			foreach (DiscoveredApplicationViewModel app in _model.DiscoveredApplications)
			{
				if (!_rendered_apps.ContainsKey(app))
					AddApplication(app);
			}

			_list_changed_handler = new ListChangedEventHandler(DiscoveredApplications_ListChanged);
			_model.DiscoveredApplications.ListChanged += _list_changed_handler;

			_model_PropertyChanged(null, new PropertyChangedEventArgs("Status"));
		}

		/// <summary>
		/// Cancels the close while any square's storyboard has not reached a progress of exactly
		/// 1.0, meaning a move is still under way.
		/// </summary>
		void VisualiseDiscoveredApplicationsControl_FormClosing ( object sender, System.Windows.Forms.FormClosingEventArgs e )
		{
			foreach (var kvp in _rendered_apps)
			{
				if (kvp.Value.storyboard.GetCurrentProgress(this) != 1.0)
				{
					e.Cancel = true;
					return;
				}
			}

			foreach (var kvp in _rendered_deployed_pkgs)
			{
				if (kvp.Value.storyboard.GetCurrentProgress(this) != 1.0)
				{
					e.Cancel = true;
					return;
				}
			}
		}

		/// <summary>
		/// Detaches both model handlers so the model stops calling into this control once it is
		/// unloaded.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (_list_changed_handler != null)
			{
				_model.DiscoveredApplications.ListChanged -= _list_changed_handler;
			}

			if (_prop_changed_handler != null)
			{
				_model.PropertyChanged -= _prop_changed_handler;
			}
		}

		/// <summary>
		/// Region sizes depend on ActualWidth and ActualHeight, so the slot counters are reset and
		/// every square is re-placed, deployed packages first and then applications.
		/// </summary>
		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			state_indices.Clear();
			foreach (var kvp in _rendered_deployed_pkgs)
			{
				CategoriseDeployedPackage(kvp.Key);
			}
			foreach (var kvp in _rendered_apps)
			{
				CategoriseApplication(kvp.Key);
			}
		}
		#endregion
	}
}
