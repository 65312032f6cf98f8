/*
 * Checks what the form shows right after start: connected, since SimConnect_Open succeeded in the
 * constructor; idle, before any subscription; and the version number.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void Started_form_shows_connection_status_and_version()
	{
		FormDriver.Run(form =>
		{
			Assert.Equal("CONNECTED", FormDriver.Get<System.Windows.Forms.TextBox>(form, "textBox2").Text);
			Assert.Equal("IDLE", FormDriver.Get<System.Windows.Forms.TextBox>(form, "textBox3").Text);
			Assert.Equal("0.81", FormDriver.Get<System.Windows.Forms.TextBox>(form, "textBox9").Text);
		});
	}
}
