/*
 * Turns the wizard's settings into one HTML report. SetOptions flattens each package's chosen tree
 * depth-first into rows, lists the package folder's files when source hashes are asked for, and
 * fixes the progress maximums; the base class's ExportAsync then runs Export on a worker thread.
 * Export announces every module, writes each package's rows and file hashes while raising
 * progress, saves the report and writes any hash files beside it. The row and file lists are
 * filled only by SetOptions and are never cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AnalyzeUI.Localization;
using AnalyzeUI.Reports.Models;
using AnalyzeUI.Reports.Progress;
using Lang = LUE.Localization.Lang;

namespace AnalyzeUI.Reports.Exporters
{
    /// <summary>
    /// Writes the report as one HTML file: the case fields, then each package's device info, its
    /// chosen nodes with their counts and, when asked, the MD5 of every file in its folder.
    /// </summary>
    public class HtmlExporter : Exporter
    {
        #region 内部属性

        /// <summary>
        /// The chosen nodes in report order; each node without children has a module progress.
        /// </summary>
        private readonly List<(ExportPackage package, ExportNode node, int depth, ModuleProgress module)> rows = new List<(ExportPackage, ExportNode, int, ModuleProgress)>();

        /// <summary>
        /// Every file under a package folder, recursively, paired with its package; stays empty
        /// unless CreateSourceMD5 is set.
        /// </summary>
        private readonly List<(ExportPackage package, string file)> sourceFiles = new List<(ExportPackage, string)>();

        #endregion

        #region 公开方法

        public override string Name => @"HTML";

        public override void SetOptions(Action<ReportSettings> options)
        {
            base.SetOptions(options);
            foreach (var package in Settings.Packages)
            {
                AddRows(package, package.Root, null, 0);
                if (Settings.CreateSourceMD5)
                {
                    // Listing the files here, before the export, lets the file progress maximum be
                    // known up front.
                    sourceFiles.AddRange(Directory.GetFiles(package.PackageDir, @"*", SearchOption.AllDirectories).Select(file => (package, file)));
                }
            }

            // A step for each module and one for writing the report.
            Progress.MaxValue = rows.Count(o => o.module != null) + 1;
            // With three chosen leaves and one file, the overall maximum is 3 + 1 = 4 and the file
            // maximum is 1.
            Progress.FileProgress.MaxValue = sourceFiles.Count;
        }

        #endregion

        #region 内部方法

        protected override string Export(CancellationToken token)
        {
            var path = Path.Combine(Settings.ExportDir, Settings.ReportName + @".html");
            // All modules are handed to the listener before the first row is written, so it knows
            // every module before any of them starts running.
            foreach (var (_, _, _, module) in rows.Where(o => o.module != null))
            {
                Progress.ModuleProgressChange?.Invoke(module);
            }

            var html = new StringBuilder($@"<!DOCTYPE html><html><head><meta charset=""utf-8""><title>{Encode(Settings.ReportName)}</title></head><body><h1>{Encode(Settings.ReportName)}</h1>");
            AppendTable(html, new Dictionary<string, string>
            {
                [Lang.Get(LangKey.CaseName)] = Settings.CaseName,
                [Lang.Get(LangKey.CaseNumber)] = Settings.CaseNumber,
                [Lang.Get(LangKey.CaseType)] = Settings.CaseType,
                [Lang.Get(LangKey.CollectionCompany)] = Settings.CollectionCompany,
                [Lang.Get(LangKey.Submitter)] = Settings.Submitter,
            });

            // These are counted across all packages, so the reported values keep rising over the
            // whole report.
            var modulesDone = 0;
            var filesDone = 0;
            foreach (var package in Settings.Packages)
            {
                html.Append($@"<h2>{Encode(package.Name)}</h2>");
                AppendTable(html, package.DeviceInfos);
                html.Append($@"<table><tr><th></th><th>{Lang.Get(LangKey.Total)}</th>");
                // The row cells below follow the same flag, so every row matches the header's
                // column count.
                html.Append(Settings.ContainsDeleteData ? $@"<th>{Lang.Get(LangKey.Deleted)}</th></tr>" : @"</tr>");
                foreach (var (_, node, depth, module) in rows.Where(o => o.package == package))
                {
                    // A cancel requested at any time, even before ExportAsync, throws at the next
                    // row or file reached, and the report file is then never written.
                    token.ThrowIfCancellationRequested();
                    module?.ProgressStatusChange?.Invoke(ProgressStatus.Running);
                    Progress.DescriptionChange?.Invoke(node.Name);
                    // Depth gives the indent: the package root gets 0em, a category 1em, and its
                    // children 2em.
                    html.Append($@"<tr><td style=""padding-left:{depth}em"">{Encode(node.Name)}</td><td>{node.Total}</td>");
                    html.Append(Settings.ContainsDeleteData ? $@"<td>{node.TotalRecovery}</td></tr>" : @"</tr>");
                    if (module != null)
                    {
                        // A module's maximum is 1, so it goes straight from running to full once
                        // its row is written.
                        module.ProgressValueChange?.Invoke(module.MaxValue);
                        module.ProgressStatusChange?.Invoke(ProgressStatus.Completed);
                        Progress.ProgressValueChange?.Invoke(++modulesDone);
                    }
                }

                html.Append(@"</table>");
                var sourceHashes = new Dictionary<string, string>();
                // The key is the path below the package folder; for example, folder C:\p and file
                // C:\p\sub\x.txt give sub\x.txt.
                foreach (var (_, file) in sourceFiles.Where(o => o.package == package))
                {
                    token.ThrowIfCancellationRequested();
                    Progress.FileProgress.DescriptionChange?.Invoke(file);
                    sourceHashes[file.Substring(package.PackageDir.Length).TrimStart('/', '\\')] = Hash(MD5.Create(), file);
                    Progress.FileProgress.ProgressValueChange?.Invoke(++filesDone);
                }

                if (sourceHashes.Count > 0)
                {
                    html.Append($@"<h3>{Lang.Get(LangKey.SourceMD5)}</h3>");
                    AppendTable(html, sourceHashes);
                }
            }

            File.WriteAllText(path, html.Append(@"</body></html>").ToString());
            // The hashes are taken from the file just written, so they match the bytes on disk.
            if (Settings.CreateFileMD5)
            {
                WriteHash(MD5.Create(), path, @".md5");
            }

            if (Settings.CreateFileSHA256)
            {
                WriteHash(SHA256.Create(), path, @".sha256");
            }

            Progress.ProgressValueChange?.Invoke(Progress.MaxValue);
            return path;
        }

        /// <summary>
        /// Adds the node when it is chosen, then its children; the sort node is the node's
        /// top-level category, a child of the package's root.
        /// </summary>
        private void AddRows(ExportPackage package, ExportNode node, ExportNode sortNode, int depth)
        {
            // An unselected node drops its whole subtree, including any selected children.
            if (node.IsSelected == false)
            {
                return;
            }

            // Only leaves get a module. Tracing root, then Messages, then SMS: Messages is reached
            // from depth 0 and becomes the sort node, and SMS inherits it. A root with no children
            // would be its own sort node.
            var module = node.Nodes.Count == 0 ? new ModuleProgress { Package = package, SortNode = sortNode ?? node, Name = node.Name, MaxValue = 1 } : null;
            rows.Add((package, node, depth, module));
            foreach (var child in node.Nodes)
            {
                AddRows(package, child, depth == 0 ? child : sortNode, depth + 1);
            }
        }

        private static void AppendTable(StringBuilder html, Dictionary<string, string> values)
        {
            html.Append(@"<table>");
            foreach (var pair in values)
            {
                html.Append($@"<tr><th>{Encode(pair.Key)}</th><td>{Encode(pair.Value)}</td></tr>");
            }

            html.Append(@"</table>");
        }

        /// <summary>
        /// Writes the report's hash beside it, as "hash  name" that checksum tools read.
        /// </summary>
        private static void WriteHash(HashAlgorithm algorithm, string path, string extension)
        {
            // The file holds the hex digest, two spaces and a name such as "Case 7 report.html",
            // with no line end.
            File.WriteAllText(path + extension, $@"{Hash(algorithm, path)}  {Path.GetFileName(path)}");
        }

        /// <summary>
        /// The algorithm is disposed after one use, so each call needs a fresh instance. The digest
        /// is lowercase hex with two digits per byte: 32 digits for MD5 and 64 for SHA-256.
        /// </summary>
        private static string Hash(HashAlgorithm algorithm, string file)
        {
            using (algorithm)
            using (var stream = File.OpenRead(file))
            {
                return string.Concat(algorithm.ComputeHash(stream).Select(o => o.ToString(@"x2")));
            }
        }

        private static string Encode(string text) => WebUtility.HtmlEncode(text);

        #endregion
    }
}
