using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting;

namespace Quantum.Framework.WebTest.Tests;

// The app under test and the tests' TEntryPoint (the test assembly has an entry point).
[ApiController]
public class SampleController(IHostEnvironment hostEnvironment) : ControllerBase
{
    [HttpGet("sample")]
    public string Get() => hostEnvironment.EnvironmentName;
}
