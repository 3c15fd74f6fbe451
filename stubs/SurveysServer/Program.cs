// Replacement for the surveys web service and for the PC side of the ActiveSync sync, which can't be had:
// the SOAP endpoint /Service.asmx with fillQuestionnaireFile and sendResults (namespace http://tempuri.org/).
// Both store the results files they get in the received folder (setting "received", by default received/).
// Start: dotnet run --project stubs/SurveysServer -- --urls http://127.0.0.1:8080 [--received FOLDER]
using System.ServiceModel;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSoapCore();
builder.Services.AddSingleton(new Service(builder.Configuration["received"] ?? "received"));

var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<Service>("/Service.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.Run();

[ServiceContract(Namespace = "http://tempuri.org/")]
public class Service(string received)
{
    /// <summary>Stores the content of a results file sent from the device.</summary>
    [OperationContract]
    public void fillQuestionnaireFile(byte[] file)
    {
        Directory.CreateDirectory(received);
        File.WriteAllBytes(Path.Combine(received, Guid.NewGuid() + ".xml"), file);
    }

    /// <summary>Takes the results files listed in the file of the device, one path a line.</summary>
    [OperationContract]
    public void sendResults(string file)
    {
        foreach (var line in File.ReadAllLines(file.Replace('\\', '/')).Where(l => l != ""))
            fillQuestionnaireFile(File.ReadAllBytes(line.Replace('\\', '/')));
    }
}
