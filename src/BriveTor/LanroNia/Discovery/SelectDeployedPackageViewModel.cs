using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriveTor.LanroNia.Discovery.Models;

namespace BriveTor.LanroNia.Discovery
{
    /// <summary>
    /// The managed packages a discovered application can be linked to by hand: every deployed package
    /// that did not come from the application's discovery source, best matches first, the package
    /// linked now chosen. Only one package is chosen at a time.
    /// </summary>
    public class SelectDeployedPackageViewModel
    {
        public SelectDeployedPackageViewModel(TokenizedDiscoveredApplication app, DeployedPackagesModel deployed_pkgs_model, TokenizedDeployedPackage managed_pkg)
        {
            // app.DeployedPackage must be set. Its source decides which packages are left out.
            string source = app.DeployedPackage.Package.Source;
            int score;

            // This is a prefix test, so a source "Scan" also drops packages from "Scan2". Packages
            // with no score get 0 and sort last. OrderByDescending is stable, so equal scores keep
            // the model's order.
            Packages = deployed_pkgs_model.Packages
                .Where(pkg => !pkg.Package.Source.StartsWith(source))
                .Select(pkg => new PackageViewModel(pkg, app.MatchedPackages != null && app.MatchedPackages.TryGetValue(pkg, out score) ? score : 0))
                .OrderByDescending(pkg => pkg.Score)
                .ToList();

            foreach (PackageViewModel pkg in Packages)
            {
                // Compared by reference, so a null managed_pkg leaves nothing chosen. Ticks are
                // set before the handler is attached, so they don't untick one another.
                pkg.Chosen = pkg.Model == managed_pkg;
                pkg.PropertyChanged += new PropertyChangedEventHandler(pkg_PropertyChanged);
            }
        }

        public List<PackageViewModel> Packages { get; private set; }

        void pkg_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PackageViewModel changed_pkg = (PackageViewModel)sender;

            // Unticking the others raises this handler again with Chosen false, which does
            // nothing, so there is no loop.
            if (e.PropertyName == "Chosen" && changed_pkg.Chosen)
            {
                foreach (PackageViewModel pkg in Packages.Where(pkg => pkg != changed_pkg))
                {
                    pkg.Chosen = false;
                }
            }
        }
    }
}
