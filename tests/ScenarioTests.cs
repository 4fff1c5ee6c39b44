/*
 * Drives the web page over HTTP. Each test fetches the page, posts its hidden fields back together
 * with one button's name and value, and reads the result message from the TextBox1 input. Some
 * tests first reset customer ABC directly in the database, using the connection string in the
 * site's Web.config. Error tests note the log's length before a click so they inspect only the
 * entries that click appends.
 */
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using MySqlConnector;
using Xunit;

namespace HelpersTestWeb.Tests;

/// <summary>
/// Clicks the page's buttons on the site that start.sh runs, posting back as a browser does.
/// </summary>
public class ScenarioTests
{
    const string Url = "http://127.0.0.1:8080/_Default.aspx";
    const string BusinessMessage = "The request could not be completed. Please try again later.";
    static readonly HttpClient Http = new();
    static readonly string Src = FindSrc();
    static readonly string LogPath = Path.Combine(Src, "App_Data", "Errors.log");

    static string FindSrc()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "src", "Web.config"))) dir = Path.GetDirectoryName(dir)!;
        return Path.Combine(dir, "src");
    }

    static string ReadLog() => File.Exists(LogPath) ? File.ReadAllText(LogPath) : "";

    static async Task<string> Click(int scenario)
    {
        string page = await Http.GetStringAsync(Url);
        // Collects hidden inputs such as view state, keyed by name; the pattern only matches tags
        // whose attributes appear in the order type, name, id, value.
        var form = Regex.Matches(page, "type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        string button = "btnScenario" + scenario;
        // Posting the button's own name and value is what makes the server raise that button's
        // click handler, for example btnScenario2 for scenario 2.
        form[button] = WebUtility.HtmlDecode(Regex.Match(page, $"name=\"{button}\" value=\"([^\"]*)\"").Groups[1].Value);
        var response = await Http.PostAsync(Url, new FormUrlEncodedContent(form));
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }

    static string Message(string html)
    {
        // Null means no TextBox1 value was rendered, which the tests read as no message shown.
        var match = Regex.Match(html, "value=\"([^\"]*)\" name=\"TextBox1\"");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    /// <summary>Removes customer ABC, then adds it again with the given credit limit unless null.</summary>
    static void SetCustomerAbc(int? creditLimit)
    {
        // Uses the connectionString attribute of the first add element found in Web.config.
        string connectionString = XDocument.Load(Path.Combine(Src, "Web.config"))
            .Descendants("add").First().Attribute("connectionString")!.Value;
        using var connection = new MySqlConnection(connectionString);
        connection.Open();
        using var command = new MySqlCommand("DELETE FROM Customers WHERE Code = @code", connection);
        command.Parameters.AddWithValue("@code", "ABC");
        command.ExecuteNonQuery();
        if (creditLimit == null) return;
        // The same command is reused, so @code stays bound for the insert.
        command.CommandText = "INSERT INTO Customers (Code, Name, CreditLimit) VALUES (@code, @name, @limit)";
        command.Parameters.AddWithValue("@name", "ABC INC");
        command.Parameters.AddWithValue("@limit", creditLimit);
        command.ExecuteNonQuery();
    }

    [Fact]
    public async Task InsertedCustomerIsListedAndDuplicateIsRefused()
    {
        SetCustomerAbc(null);
        // With ABC removed, the first insert shows no message, and the listing then contains the
        // new row.
        Assert.Null(Message(await Click(2)));
        Assert.Contains("<td>ABC</td><td>ABC INC</td>", await Click(1));

        // Substring from this length leaves only the text appended by the next click, e.g. the
        // duplicate-key error from the second insert.
        int logged = ReadLog().Length;
        Assert.Equal(BusinessMessage, Message(await Click(2)));
        Assert.Contains("Duplicate entry 'ABC'", ReadLog().Substring(logged));
    }

    [Fact]
    public async Task CustomerDataForEmptyCodeShowsNoRows()
    {
        string html = await Click(3);
        Assert.DoesNotContain("<td>", html);
        Assert.Null(Message(html));
    }

    [Fact]
    public async Task CalculationErrorGoesThroughBusinessPolicy()
    {
        int logged = ReadLog().Length;
        Assert.Equal(BusinessMessage, Message(await Click(4)));
        Assert.Contains("System.DivideByZeroException", ReadLog().Substring(logged));
    }

    [Theory]
    [InlineData(0, "Limit excceeded. Invoice cannot be saved.")]
    [InlineData(5000, "Invoice saved successfully")]
    [InlineData(null, BusinessMessage)]
    public async Task SaveInvoiceChecksCreditLimit(int? creditLimit, string expected)
    {
        SetCustomerAbc(creditLimit);
        Assert.Equal(expected, Message(await Click(5)));
    }

    [Fact]
    public async Task PageErrorGoesThroughUserInterfacePolicy()
    {
        int logged = ReadLog().Length;
        Assert.Equal("Sorry, something went wrong. The error has been logged.", Message(await Click(6)));
        Assert.Contains("btnScenario6_Click", ReadLog().Substring(logged));
    }
}
