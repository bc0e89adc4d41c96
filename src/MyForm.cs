/*
 * Draws a scatter plot of N correlated random pairs in a Windows Forms window. On load, the form
 * allocates a 96-byte native block and initializes a generator in it through NativeMethods,
 * keeping the pointer in rn. Each Sample click checks N and ρ, stretches the picture box below the
 * inputs, and sets the margins that xpos0to100 and ypos0to100 read, then plots the points. Dispose
 * frees the generator block. The other types forward copy and release calls for fixed-size structs
 * to NativeMethods, and run the handlers they collect when the app domain unloads or the process
 * exits.
 */
namespace Sampling2Vars
{
	using rnp2to191;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.ExceptionServices;
	using System.Windows.Forms;

	public partial class MyForm : Form
	{
		public MyForm()
		{
			// If InitializeComponent throws, initialized stays false and the finally block
			// disposes the half-built form before the exception leaves the constructor.
			bool initialized = false;
			try
			{
				this.InitializeComponent();
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		private void ReleaseComponents()
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.textBox1 = new TextBox();
			this.buttonSample = new Button();
			this.buttonClose = new Button();
			this.pictureBox1 = new PictureBox();
			this.label2 = new Label();
			this.textBoxR = new TextBox();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Font = new Font("MS UI Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label1.Location = new Point(143, 2);
			this.label1.Name = "label1";
			this.label1.Size = new Size(36, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "N = ";
			this.textBox1.Font = new Font("MS UI Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.textBox1.Location = new Point(176, 1);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(59, 23);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "10";
			this.buttonSample.Location = new Point(276, 1);
			this.buttonSample.Name = "buttonSample";
			this.buttonSample.Size = new Size(75, 23);
			this.buttonSample.TabIndex = 2;
			this.buttonSample.Text = "Sample";
			this.buttonSample.UseVisualStyleBackColor = true;
			this.buttonSample.Click += new EventHandler(this.buttonSample_Click);
			this.buttonClose.Location = new Point(376, 1);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			this.pictureBox1.Location = new Point(60, 92);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(100, 50);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			this.label2.AutoSize = true;
			this.label2.Font = new Font("MS UI Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label2.Location = new Point(3, 2);
			this.label2.Name = "label2";
			this.label2.Size = new Size(42, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "ρ = ";
			this.textBoxR.Font = new Font("MS UI Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.textBoxR.Location = new Point(38, 2);
			this.textBoxR.Name = "textBoxR";
			this.textBoxR.Size = new Size(54, 23);
			this.textBoxR.TabIndex = 6;
			this.textBoxR.Text = "0.0";
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(453, 262);
			base.Controls.Add(this.textBoxR);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.pictureBox1);
			base.Controls.Add(this.buttonClose);
			base.Controls.Add(this.buttonSample);
			base.Controls.Add(this.textBox1);
			base.Controls.Add(this.label1);
			base.Name = "MyForm";
			base.Text = "MyForm";
			base.Load += new EventHandler(this.MyForm_Load);
			((ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private unsafe void buttonSample_Click(object sender, EventArgs e)
		{
			// rn stays null when the load-time allocation returned null, so in that case Sample
			// does nothing.
			RNP2to191* rn = this.rn;
			if (rn == null)
			{
				return;
			}
			int n;
			if (!int.TryParse(this.textBox1.Text, out n) || n < 1)
			{
				MessageBox.Show("N must be a whole number of at least 1.");
				return;
			}
			double r;
			if (!double.TryParse(this.textBoxR.Text, out r) || !(r >= -1.0 && r <= 1.0))
			{
				MessageBox.Show("ρ must be a number from -1 to 1.");
				return;
			}
			// The picture box fills the client area below the ρ box. The plot gets a 10-pixel
			// margin on each side, and y0 is the bottom edge, so larger values are drawn higher.
			int top = this.textBoxR.Bottom + 3;
			this.pictureBox1.SetBounds(0, top, base.ClientSize.Width, base.ClientSize.Height - top);
			this.pw = this.pictureBox1.Width;
			this.ph = this.pictureBox1.Height;
			this.x0 = 10;
			this.x1 = this.pw - 10;
			this.y0 = this.ph - 10;
			this.y1 = 10;
			Bitmap bitmap = new Bitmap(this.pw, this.ph);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				graphics.DrawRectangle(Pens.Black, this.xpos0to100(0.0), this.ypos0to100(100.0), this.xpos0to100(100.0) - this.xpos0to100(0.0), this.ypos0to100(0.0) - this.ypos0to100(100.0));
				// With x and z drawn independently, y = r·x + s·z has correlation r with x; for
				// example, r = 0.6 gives s = 0.8. At r = ±1, s is 0 and every point lies on a
				// line.
				double s = Math.Sqrt(1.0 - this.sqr(r));
				for (int i = 0; i < n; i++)
				{
					double x = NativeMethods.Normal(rn);
					double y = r * x + s * NativeMethods.Normal(rn);
					// Each value is placed at 50 + 10·value on the 0–100 scale, so ±5 reaches the
					// frame edges. The -1 offset centres the 3×3 dot on the point.
					graphics.FillRectangle(Brushes.Blue, this.xpos0to100(50.0 + 10.0 * x) - 1, this.ypos0to100(50.0 + 10.0 * y) - 1, 3, 3);
				}
			}
			this.pictureBox1.Image = bitmap;
		}

		/// <summary>
		/// Example: with pw = 453, x0 = 10 and x1 = 443, an input of 50 gives 433·50/100 + 10 =
		/// 226.5, which the int cast truncates to 226.
		/// </summary>
		private int xpos0to100(double x)
		{
			return (int)((this.x1 - this.x0) * x / 100.0 + this.x0);
		}

		private int ypos0to100(double y)
		{
			// The y axis is flipped: 0 maps to y0 at the bottom and 100 maps to y1 at the top.
			return (int)(this.y0 - (this.y0 - this.y1) * y / 100.0);
		}

		private double sqr(double x)
		{
			return x * x;
		}

		private unsafe void MyForm_Load(object sender, EventArgs e)
		{
			// If InitializeGenerator throws, the block is deleted and the exception is rethrown.
			// rn is only assigned after initialization succeeds.
			RNP2to191* ptr = (RNP2to191*)NativeMethods.@new(96u);
			RNP2to191* rn;
			try
			{
				if (ptr != null)
				{
					rn = NativeMethods.InitializeGenerator(ptr);
				}
				else
				{
					rn = null;
				}
			}
			catch
			{
				NativeMethods.delete(ptr);
				throw;
			}
			this.rn = rn;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override unsafe void Dispose(bool disposing)
		{
			// Frees the generator block that MyForm_Load allocated; rn is null once it is freed.
			NativeMethods.delete(this.rn);
			this.rn = null;
			// The native block is freed on both paths, but components are released only when
			// disposing is true.
			if (disposing)
			{
				try
				{
					this.ReleaseComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		private Label label1;

		private TextBox textBox1;

		private Button buttonSample;

		private Button buttonClose;

		private PictureBox pictureBox1;

		private Label label2;

		private TextBox textBoxR;

		private System.ComponentModel.Container components;

		private int pw;

		private int ph;

		private int x0;

		private int x1;

		private int y0;

		private int y1;

		private unsafe RNP2to191* rn;
	}
}
namespace std
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[UnsafeValueType]
	[NativeCppClass]
	internal struct SmallBuffer
	{
		/// <summary>
		/// Zeroes two 4-byte fields of the 24-byte target, then calls Tidy and then Assign, in that
		/// order. Release calls only Tidy, passing true instead of false.
		/// </summary>
		[SpecialName]
		public static unsafe void CopyFrom(SmallBuffer* target, SmallBuffer* source)
		{
			*(int*)((byte*)target + 16) = 0;
			*(int*)((byte*)target + 20) = 0;
			NativeMethods.Tidy(target, false, 0u);
			NativeMethods.Assign(target, source, 0u, uint.MaxValue);
		}

		[SpecialName]
		public static unsafe void Release(SmallBuffer* target)
		{
			NativeMethods.Tidy(target, true, 0u);
		}
	}
}
namespace myLib
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct myMat
	{
		/// <summary>
		/// Both the copy and the release of this 16-byte struct go straight to NativeMethods.
		/// </summary>
		[SpecialName]
		public static unsafe void CopyFrom(myMat* target, myMat* source)
		{
			NativeMethods.CopyConstruct(target, source);
		}

		[SpecialName]
		public static unsafe void Release(myMat* target)
		{
			NativeMethods.Destruct(target);
		}
	}
}
namespace std
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[UnsafeValueType]
	[NativeCppClass]
	internal struct ArrayBuffer
	{
		[SpecialName]
		public static unsafe void CopyFrom(ArrayBuffer* target, ArrayBuffer* source)
		{
			*(int*)((byte*)target + 16) = 0;
			*(int*)((byte*)target + 20) = 0;
			NativeMethods.Tidy(target, false, 0u);
			NativeMethods.Assign(target, source, 0u, uint.MaxValue);
		}

		[SpecialName]
		public static unsafe void Release(ArrayBuffer* target)
		{
			NativeMethods.Tidy(target, true, 0u);
		}
	}
}
namespace UninitializerSupport
{
	using System;
	using System.Collections;
	using System.Runtime.ConstrainedExecution;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using System.Security;
	using System.Threading;

	/// <summary>
	/// The single instance is built by the static constructor, whose instance constructor
	/// subscribes SingletonDomainUnload to both DomainUnload and ProcessExit.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// lockTaken shows whether the lock was actually taken. The finally block exits only
				// in that case, so a failure inside Enter never releases a lock that is not held.
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// The handler is prepared at registration time so it can run inside the
				// constrained region during unload.
				RuntimeHelpers.PrepareDelegate(handler);
				base.Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		[SecurityCritical]
		static ModuleUninitializer()
		{
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler value = new EventHandler(this.SingletonDomainUnload);
			AppDomain.CurrentDomain.DomainUnload += value;
			AppDomain.CurrentDomain.ProcessExit += value;
		}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// Stack enumeration runs the most recently added handler first. The lock is held
				// throughout, so a concurrent AddHandler waits until every handler has run.
				foreach (EventHandler handler in this)
				{
					handler(source, arguments);
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		/// <summary>
		/// This static object serializes AddHandler against the unload run.
		/// </summary>
		private static object @lock = new object();

		internal static ModuleUninitializer _ModuleUninitializer;
	}

	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		/// <summary>
		/// This serialization constructor lets the exception be rebuilt from SerializationInfo.
		/// </summary>
		protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public OpenMPWithMultipleAppdomainsException()
		{
		}
	}
}
