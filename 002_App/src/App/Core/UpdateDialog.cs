/*
 * Runs the application's self-update as a small modal window. The dialog starts invisible, and a
 * 450 ms timer reveals it, so a check that ends quickly with nothing to install may never be seen.
 * RunUpdate does the work after the form is shown: it checks for a release or uses the one passed
 * in, downloads it, verifies it and starts the installer. Closing the form cancels a shared token,
 * so async steps stop after each await. PromptUpdate reports through the dialog result and the
 * launched flag whether the caller should keep running.
 */
using Localization;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace App.Core
{
	internal sealed class UpdateDialog : Form
	{
		/// <summary>
		/// Null settings make ResolveText return the primary text unchanged.
		/// </summary>
		private readonly AppSettings settings;

		/// <summary>
		/// True when a package was handed to the constructor; it selects the close-button and
		/// failure texts.
		/// </summary>
		private readonly bool offered;

		private readonly string[] arguments;

		private readonly Label titleLabel;

		private readonly Label messageLabel;

		private readonly ProgressBar progressBar;

		private readonly Button retryButton;

		private readonly Button closeButton;

		private readonly System.Windows.Forms.Timer revealTimer;

		private readonly CancellationTokenSource cancellation;

		/// <summary>
		/// Blocks a second RunUpdate while one is still awaiting, for example from a retry click
		/// during a download.
		/// </summary>
		private bool busy;

		/// <summary>
		/// Set only after the installer process starts; PromptUpdate reads it.
		/// </summary>
		private bool launched;

		/// <summary>
		/// Kept across retries, so a retry after a failed download skips the update check.
		/// </summary>
		private UpdatePackage release;

		private string ResolveText(string primary, string alternate)
		{
			if (this.settings != null)
			{
				return IconPainter.ResolveText(this.settings, primary, alternate);
			}
			return primary;
		}

		internal bool IsLaunched()
		{
			return this.launched;
		}

		internal UpdateDialog(string[] arguments, UpdatePackage offeredPackage = null, AppSettings settings = null)
		{
			this.cancellation = new CancellationTokenSource();
			this.arguments = arguments;
			// An offered package is parsed here, so RunUpdate goes straight to the download.
			this.release = ((offeredPackage == null) ? null : UpdateManager.ParseSignedManifest(offeredPackage.Envelope));
			this.offered = (offeredPackage != null);
			this.settings = settings;
			base.Text = StringTable.CachedString400() + this.ResolveText(StringTable.CachedString1872(), StringTable.CachedString1873());
			this.ClientSize = new Size(470, 245);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.BackColor = Color.FromArgb(12, 15, 21);
			this.ForeColor = Color.FromArgb(240, 244, 250);
			this.Font = new System.Drawing.Font(StringTable.CachedString559(), 10f);
			// Starts fully transparent until the reveal timer fires or RunUpdate finds a release
			// or fails.
			this.Opacity = 0.0;
			this.titleLabel = new Label
			{
				Text = this.ResolveText(StringTable.CachedString1874(), StringTable.CachedString1875()),
				Font = new System.Drawing.Font(StringTable.CachedString559(), 20f, FontStyle.Bold),
				Location = new System.Drawing.Point(28, 25),
				Size = new Size(420, 44)
			};
			this.messageLabel = new Label
			{
				Text = this.ResolveText(StringTable.CachedString1876(), StringTable.CachedString1877()),
				ForeColor = Color.FromArgb(160, 174, 194),
				Location = new System.Drawing.Point(30, 80),
				Size = new Size(410, 48)
			};
			this.progressBar = new ProgressBar
			{
				Location = new System.Drawing.Point(30, 140),
				Size = new Size(410, 8),
				Style = ProgressBarStyle.Marquee
			};
			this.retryButton = new Button
			{
				Text = this.ResolveText(StringTable.CachedString140(), StringTable.CachedString282()),
				Location = new System.Drawing.Point(210, 184),
				Size = new Size(110, 33),
				Visible = false
			};
			this.retryButton.Click += delegate
			{
				this.RunUpdate();
			};
			this.closeButton = new Button
			{
				Text = this.offered ? this.ResolveText(StringTable.CachedString1880(), StringTable.CachedString1881()) : this.ResolveText(StringTable.CachedString1878(), StringTable.CachedString1879()),
				Location = new System.Drawing.Point(330, 184),
				Size = new Size(110, 33)
			};
			this.closeButton.Click += delegate
			{
				base.Close();
			};
			base.Controls.AddRange(new Control[]
			{
				this.titleLabel,
				this.messageLabel,
				this.progressBar,
				this.retryButton,
				this.closeButton
			});
			this.revealTimer = new System.Windows.Forms.Timer
			{
				Interval = 450
			};
			this.revealTimer.Tick += delegate
			{
				this.revealTimer.Stop();
				this.Opacity = 1.0;
			};
			this.Shown += delegate
			{
				this.revealTimer.Start();
				this.RunUpdate();
			};
			// Cancelling here lets RunUpdate notice a closed window after each await and leave
			// without touching the controls.
			this.FormClosing += delegate
			{
				this.cancellation.Cancel();
			};
			this.Disposed += delegate
			{
				this.revealTimer.Dispose();
				this.cancellation.Dispose();
			};
			// If extracting the icon fails, the form keeps its default icon.
			try
			{
				this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			}
			catch
			{
			}
		}

		private async void RunUpdate()
		{
			if (this.busy)
			{
				return;
			}
			this.busy = true;
			this.retryButton.Visible = false;
			this.progressBar.Visible = true;
			try
			{
				if (this.release == null)
				{
					this.release = await UpdateManager.CheckForUpdateAsync(typeof(Program).Assembly.GetName().Version);
				}
				// The form may have been closed while the check was awaited.
				if (this.IsDisposed || this.cancellation.IsCancellationRequested)
				{
					return;
				}
				// No newer release: OK tells PromptUpdate that startup can go on.
				if (this.release == null)
				{
					this.DialogResult = DialogResult.OK;
					base.Close();
					return;
				}
				this.revealTimer.Stop();
				this.Opacity = 1.0;
				this.titleLabel.Text = this.ResolveText(StringTable.CachedString2205(), StringTable.CachedString2206());
				this.messageLabel.Text = this.ResolveText(StringTable.CachedString2207(), StringTable.CachedString2208()) + new System.Version(this.release.version).ToString(3) + this.ResolveText(StringTable.CachedString2209(), StringTable.CachedString2210());
				string installerPath = await UpdateManager.DownloadReleaseAsync(this.release, this.arguments, this.ReportProgress, this.cancellation.Token);
				if (this.cancellation.IsCancellationRequested)
				{
					return;
				}
				// Runs before the installer starts; if it throws, the general catch shows the
				// failure and the retry button.
				UpdateManager.VerifyPackage(installerPath, this.release);
				ProcessStartInfo startInfo = new ProcessStartInfo(installerPath, StringTable.CachedString2211() + Path.Combine(Path.GetDirectoryName(installerPath), StringTable.CachedString2204()) + StringTable.CachedString554())
				{
					UseShellExecute = false,
					CreateNoWindow = true
				};
				// Disposing the Process object releases only its handle, and the started installer
				// keeps running.
				using (Process process = Process.Start(startInfo))
				{
					if (process == null)
					{
						throw new IOException();
					}
				}
				this.launched = true;
				// Cancel together with launched makes PromptUpdate return false.
				this.DialogResult = DialogResult.Cancel;
				base.Close();
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				// Failures after closing are dropped; otherwise the window is made visible and
				// offers a retry.
				if (!this.IsDisposed && !this.cancellation.IsCancellationRequested)
				{
					Program.LogException(new Exception(StringTable.CachedString2212() + ex.GetType().Name));
					this.revealTimer.Stop();
					this.Opacity = 1.0;
					this.titleLabel.Text = this.ResolveText(StringTable.CachedString2213(), StringTable.CachedString2214());
					this.messageLabel.Text = (this.offered ? this.ResolveText(StringTable.CachedString2217(), StringTable.CachedString2218()) : this.ResolveText(StringTable.CachedString2215(), StringTable.CachedString2216()));
					this.progressBar.Visible = false;
					this.retryButton.Visible = true;
				}
			}
			finally
			{
				this.busy = false;
			}
		}

		/// <summary>
		/// When the two paths differ, the method returns true without showing a dialog. Otherwise
		/// it returns true only when the dialog ends with OK, which means no release, and no
		/// installer was launched. Closing the window by hand gives Cancel and so false.
		/// </summary>
		internal static bool PromptUpdate(string[] arguments)
		{
			if (!UpdateManager.PathsEqual(Application.ExecutablePath, UpdateManager.GetStagingRoot()))
			{
				return true;
			}
			using (UpdateDialog dialog = new UpdateDialog(arguments, null, null))
			{
				return dialog.ShowDialog() == DialogResult.OK && !dialog.IsLaunched();
			}
		}

		/// <summary>
		/// Called by the download with byte counts. The first call changes the marquee to a real
		/// bar. For example, 512 of 2048 bytes gives 51200 / 2048 = 25 percent, and Min caps the
		/// value at 100 if received goes past total.
		/// </summary>
		private void ReportProgress(long received, long total)
		{
			if (!this.IsDisposed)
			{
				this.progressBar.Style = ProgressBarStyle.Continuous;
				this.progressBar.Value = (int)Math.Min(100L, received * 100L / total);
			}
		}
	}
}
