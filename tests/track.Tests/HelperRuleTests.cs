using track.application.Helpers;
using track.domain;
using Xunit;

namespace track.Tests;

public class HelperRuleTests
{
    [Fact]
    public void AlertBodiesConvertBetweenPlainTextAndHtml()
    {
        // Line breaks become <br>, and text that already holds markup passes through unchanged.
        Assert.Equal("Olá<br>%name%", AlertTemplateBodyConverter.ToEditorHtml("Olá\r\n%name%"));
        Assert.Equal("<p>x</p>", AlertTemplateBodyConverter.ToEditorHtml("<p>x</p>"));
        // Text with no tags comes back as it is, even with a bare "<".
        Assert.Equal("a < b", AlertTemplateBodyConverter.ToPlainText("a < b"));
        // Block ends and <br> become newlines and one level of entities is decoded: "&amp;amp;"
        // gives "&amp;" and "&lt;b&gt;" gives "<b>".
        Assert.Equal("Olá\n%name% &amp; co\n<b>", AlertTemplateBodyConverter.ToPlainText("<p>Olá<br/>%name% &amp;amp; co</p><div>&lt;b&gt;</div>"));
        // Both the %name% and the {{name}} forms of a placeholder are replaced.
        Assert.Equal("Ana e Ana", AlertTemplateBodyConverter.Replace("%name% e {{name}}", "name", "Ana"));
    }

    [Fact]
    public void SmsTemplateIsTheSmsTextElseThePlainEmail()
    {
        Assert.Equal("sms", AlertTemplateBodyConverter.ResolveSmsTemplate("sms", "<p>mail</p>"));
        // A blank SMS text falls back to the email body as plain text.
        Assert.Equal("mail", AlertTemplateBodyConverter.ResolveSmsTemplate("  ", "<p>mail</p>"));
    }

    [Fact]
    public void SuperiorPermissionFollowsTheLevelLetters()
    {
        // For a late alert the level letters "0" qualify, while an empty string and "123" do not.
        Assert.False(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idAlertsTypeLate, ""));
        Assert.True(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idAlertsTypeLate, "0"));
        Assert.False(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idAlertsTypeLate, "123"));
        Assert.True(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idAlertsTypeMovimentMissing, "2"));
        Assert.True(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idAlertsTypeApproveVacations, "31"));
        // An alert type without a rule reaches all but an expenses-only superior.
        Assert.False(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idDevices, "3"));
        Assert.True(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idDevices, "31"));
        Assert.False(AlertSuperiorPermission.ShouldSendToSuperior(AppIdentifiers.idDevices, "x"));
    }

    [Fact]
    public void DayIntervalSplitsAtMidnight()
    {
        // From 22:00 to 02:30 the next day gives 2.00 h on the 5th and 2.50 h on the 6th.
        var slices = CalendarDayIntervalSplitter.Split(new DateTime(2024, 1, 5, 22, 0, 0), new DateTime(2024, 1, 6, 2, 30, 0));
        Assert.Equal(new[] { (new DateTime(2024, 1, 5), 2.00m), (new DateTime(2024, 1, 6), 2.50m) }, slices.Select(s => (s.Day, s.Hours)));
        Assert.True(CalendarDayIntervalSplitter.CrossesMidnight(new DateTime(2024, 1, 5, 22, 0, 0), new DateTime(2024, 1, 6, 0, 1, 0)));
        // An end exactly at midnight does not cross it, but an end one minute later does.
        Assert.False(CalendarDayIntervalSplitter.CrossesMidnight(new DateTime(2024, 1, 5, 22, 0, 0), new DateTime(2024, 1, 6)));
        // An end before the start yields no slices.
        Assert.Empty(CalendarDayIntervalSplitter.Split(new DateTime(2024, 1, 6), new DateTime(2024, 1, 5)));
    }
}
