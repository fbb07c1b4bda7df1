/*
 * Tests the Startup class in two ways. One test runs the built assembly under mono as a separate
 * process and queries it on port 1000. The others host Startup inside the test through
 * WebApp.Start on port 5123 and check what it returns. Each in-process request starts and disposes
 * its own host, so no server state carries over between those tests.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using Microsoft.Owin.Hosting;
using RpiMono.Owin;
using Xunit;

public class RpiMonoTests
{
    static HttpResponseMessage Get(string url, string accept = "application/json")
    {
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Add("Accept", accept);
        return new HttpClient().SendAsync(request).Result;
    }

    static HttpResponseMessage GetFromStartup(string path, string accept = "application/json")
    {
        // SendAsync reads the full content by default before Get returns, so the response stays
        // readable after the host is disposed.
        using (WebApp.Start<Startup>("http://localhost:5123"))
        {
            return Get("http://localhost:5123" + path, accept);
        }
    }

    [Fact]
    public void StartServesPersonsOnPort1000UntilALineIsRead()
    {
        Process program = Process.Start(new ProcessStartInfo("mono", new Uri(typeof(Startup).Assembly.CodeBase).LocalPath)
            {UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true});
        try
        {
            Assert.Equal("Owin for Rpi...", program.StandardOutput.ReadLine());
            Assert.Contains("Deniz", Get("http://127.0.0.1:1000/Persons").Content.ReadAsStringAsync().Result);
            program.StandardInput.WriteLine("stop");
            Assert.True(program.WaitForExit(10000));
        }
        finally
        {
            // Kills the child when an assertion failed before it exited, so no process is left
            // serving on port 1000.
            if (!program.HasExited) program.Kill();
        }
    }

    [Fact]
    public void PersonsAnswersTheThreePersonsInOrder()
    {
        HttpResponseMessage response = GetFromStartup("/Persons");
        Assert.Equal("[{\"$id\":\"1\",\"Name\":\"Deniz\",\"Surname\":\"Kaya\",\"City\":\"Malatya\"}," +
                     "{\"$id\":\"2\",\"Name\":\"Selim\",\"Surname\":\"Aydin\",\"City\":\"El-Aziz\"}," +
                     "{\"$id\":\"3\",\"Name\":\"Can\",\"Surname\":\"Ozturk\",\"City\":\"Belen\"}]",
            response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void PersonsAnswersJsonWhenXmlIsAsked()
    {
        HttpResponseMessage response = GetFromStartup("/Persons", "application/xml");
        // Even when only XML is accepted, the answer is expected to be JSON.
        Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
    }

    [Fact]
    public void UnknownPathAnswers404()
    {
        Assert.Equal(HttpStatusCode.NotFound, GetFromStartup("/Nobody").StatusCode);
    }
}
