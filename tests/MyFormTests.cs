/*
 * Drives MyForm through its named controls. One test sets the text in textBoxR, asks for 2000
 * samples, clicks Sample and counts blue pixels in the picture by diagonal, expecting 0.9 and -0.9
 * to load opposite diagonals. The other test clicks Close, then reads the private rn field by
 * reflection and expects a null pointer.
 */
namespace Sampling2Vars.Tests
{
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using Xunit;

	public class MyFormTests
	{
		// Counts the dots in the lower-left and upper-right quarters, and in the other two.
		private static int[] SampleQuarters(MyForm form, string r)
		{
			form.Controls["textBoxR"].Text = r;
			form.Controls["textBox1"].Text = "2000";
			((Button)form.Controls["buttonSample"]).PerformClick();
			Bitmap image = (Bitmap)((PictureBox)form.Controls["pictureBox1"]).Image;
			int[] counts = new int[2];
			for (int x = 0; x < image.Width; x++)
			{
				for (int y = 0; y < image.Height; y++)
				{
					if (image.GetPixel(x, y).ToArgb() == Color.Blue.ToArgb())
					{
						// Screen y grows downward, so y greater than half the height is the lower
						// half. Left-lower and right-upper pixels go to index 0, the rising
						// diagonal.
						counts[(x < image.Width / 2) == (y > image.Height / 2) ? 0 : 1]++;
					}
				}
			}
			return counts;
		}

		[Fact]
		public void SampleDrawsPairsWithTheGivenCorrelation()
		{
			using (MyForm form = new MyForm())
			{
				form.Show();
				int[] positive = MyFormTests.SampleQuarters(form, "0.9");
				// For 0.9, the rising diagonal must hold over four times the pixels of the other.
				Assert.True(positive[0] > 4 * positive[1]);
				int[] negative = MyFormTests.SampleQuarters(form, "-0.9");
				Assert.True(negative[1] > 4 * negative[0]);
			}
		}

		[Fact]
		public unsafe void CloseClosesTheFormAndFreesTheGenerator()
		{
			using (MyForm form = new MyForm())
			{
				bool closed = false;
				form.FormClosed += (sender, e) => closed = true;
				form.Show();
				((Button)form.Controls["buttonClose"]).PerformClick();
				Assert.True(closed);
				FieldInfo rn = typeof(MyForm).GetField("rn", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.True(Pointer.Unbox(rn.GetValue(form)) == null);
			}
		}
	}
}
