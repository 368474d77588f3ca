namespace AppCapture.Controls
{
	partial class TaskListControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose (bool disposing)
		{
			if(disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskListControl));
            this.imglTask = new System.Windows.Forms.ImageList(this.components);
            this.imgl47x35Task = new System.Windows.Forms.ImageList(this.components);
            this.imgl100Task = new System.Windows.Forms.ImageList(this.components);
            this.imgl48Task = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imglTask
            // 
            this.imglTask.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglTask.ImageStream")));
            this.imglTask.TransparentColor = System.Drawing.Color.Transparent;
            this.imglTask.Images.SetKeyName(0, "actions_64_auto_off.png");
            this.imglTask.Images.SetKeyName(1, "actions_64_auto_on.png");
            this.imglTask.Images.SetKeyName(2, "actions_64_progress_done.png");
            this.imglTask.Images.SetKeyName(3, "actions_64_progress_pending.png");
            this.imglTask.Images.SetKeyName(4, "actions_64_start_off.png");
            this.imglTask.Images.SetKeyName(5, "actions_64_start_on.png");
            this.imglTask.Images.SetKeyName(6, "progress_ani_64.gif");
            this.imglTask.Images.SetKeyName(7, "actions_64_error_on.png");
            this.imglTask.Images.SetKeyName(8, "progress_ani.gif");
            // 
            // imgl47x35Task
            // 
            this.imgl47x35Task.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgl47x35Task.ImageStream")));
            this.imgl47x35Task.TransparentColor = System.Drawing.Color.Transparent;
            this.imgl47x35Task.Images.SetKeyName(0, "actions_close_off.png");
            this.imgl47x35Task.Images.SetKeyName(1, "actions_close_on.png");
            this.imgl47x35Task.Images.SetKeyName(2, "actions_open_off.png");
            this.imgl47x35Task.Images.SetKeyName(3, "actions_open_on.png");
            // 
            // imgl100Task
            // 
            this.imgl100Task.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgl100Task.ImageStream")));
            this.imgl100Task.TransparentColor = System.Drawing.Color.Transparent;
            this.imgl100Task.Images.SetKeyName(0, "task_num_bg_100_current.png");
            this.imgl100Task.Images.SetKeyName(1, "task_num_bg_100_done.png");
            this.imgl100Task.Images.SetKeyName(2, "task_num_bg_100_pending.png");
            // 
            // imgl48Task
            // 
            this.imgl48Task.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgl48Task.ImageStream")));
            this.imgl48Task.TransparentColor = System.Drawing.Color.Transparent;
            this.imgl48Task.Images.SetKeyName(0, "actions_48_auto_off.png");
            this.imgl48Task.Images.SetKeyName(1, "actions_48_auto_on.png");
            this.imgl48Task.Images.SetKeyName(2, "actions_48_error_on.png");
            this.imgl48Task.Images.SetKeyName(3, "actions_48_progress_done.png");
            this.imgl48Task.Images.SetKeyName(4, "actions_48_progress_pending.png");
            this.imgl48Task.Images.SetKeyName(5, "actions_48_start_off.png");
            this.imgl48Task.Images.SetKeyName(6, "actions_48_start_on.png");
            this.imgl48Task.Images.SetKeyName(7, "progress_ani_64.gif");
            // 
            // TaskListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.Name = "TaskListControl";
            this.Size = new System.Drawing.Size(623, 643);
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.ImageList imglTask;
        private System.Windows.Forms.ImageList imgl47x35Task;
        private System.Windows.Forms.ImageList imgl100Task;
        private System.Windows.Forms.ImageList imgl48Task;

	}
}
