/*
 * Tests the entry point, the log4net adapter, the LandXML reader and the 3D window. Parallel runs
 * are off because language, resource and path settings are static and logs go to the output
 * folder. Example files are read relative to the working directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Data.DataManagement;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Monogame3D;
using Brimeto.SCS900.Resources;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using log4net.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProgramTests
{
    [Fact]
    public void MainNeedsElevenArgumentsAndLogsItsErrorInLog4jXml()
    {
        MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        // Removes logs from earlier runs so the checks count only this run.
        foreach (string old in Directory.GetFiles(folder, "SCS900GameStart-*"))
            File.Delete(old);
        // Ten null arguments are one short, and no log file may appear.
        main.Invoke(null, new object[] { new string[10] });
        Assert.Empty(Directory.GetFiles(folder, "SCS900GameStart-*"));

        // Eleven arguments pass the count check; the last names a JSON file that does not exist,
        // so reading it fails.
        main.Invoke(null, new object[] { new string[] { "0", "0", "0", "0", "12", "", "", "", "0", "de-DE", "missing.json" } });
        // Shutting down flushes and closes the appenders, so the file is complete before it is
        // read.
        log4net.LogManager.GetRepository().Shutdown();
        string log = File.ReadAllText(Directory.GetFiles(folder, "SCS900GameStart-*")[0]);
        Assert.Matches("^<log4j:event logger=\"Program\".*<log4j:message>Could not find file '.*missing.json'", log);
    }

    [Fact]
    public void SetLanguageMakesItsStringsCurrentWithEnglishAsFallback()
    {
        Program.SetLanguage("de-DE");
        Assert.Equal("3D-Ansicht - Projekt {0}", new NLResourceSmartString("View3DTitle").ToString());
        // An unknown id falls back to en-US, and the English text then applies.
        Assert.Equal("en-US", Program.SetLanguage("xx-XX").ResourceManagerCulture.Name);
        Assert.Equal("3D View - Project {0}", new NLResourceSmartString("View3DTitle").ToString());
        Program.ResetLanguage();
        // Resetting also clears the shared ResourceManager.
        Assert.Null(NLResourceSmartString.ResourceManager);
    }
}

public class Log4NetLoggerTests
{
    [Fact]
    public void EachLevelReachesLog4netAtItsOwnLevel()
    {
        log4net.Appender.MemoryAppender memory = new log4net.Appender.MemoryAppender();
        // A separate repository keeps these events apart from the program's own logging setup.
        log4net.Config.BasicConfigurator.Configure(log4net.LogManager.CreateRepository("tests"), memory);
        Log4NetLogger logger = Log4NetLogger.Create(log4net.LogManager.GetLogger("tests", "test"));
        // Index i pairs LoggingLevels value i with a log4net level, so Warning maps to Warn.
        Level[] expected = { Level.Debug, Level.Error, Level.Fatal, Level.Info, Level.Warn };
        Exception cause = new Exception();
        for (int i = 0; i < expected.Length; i++)
        {
            logger.Log((LoggingLevels)i, "plain");
            logger.Log((LoggingLevels)i, "with cause", cause);
            logger.LogFormatted((LoggingLevels)i, "{0} of {1}", 1, 2);
            // Popping empties the appender, so each pass sees only its own three events.
            LoggingEvent[] events = memory.PopAllEvents();
            foreach (LoggingEvent logged in events)
                Assert.Equal(expected[i], logged.Level);
            Assert.Equal("plain", events[0].RenderedMessage);
            Assert.Same(cause, events[1].ExceptionObject);
            Assert.Equal("1 of 2", events[2].RenderedMessage);
        }
    }
}

public class DesignSurfaceTests
{
    internal static IDesignSurface Open(string fileName, string surfaceName, bool pointsOnly)
    {
        // This helper always asks for the boundary.
        IDesignSurface surface = SCS900ShapeObjectDB.Instance.CreateDesignSurface(
            DesignType.CrossSlopeSectionWithSurcharge, pointsOnly, true);
        surface.OpenDesignSurfaceFile(fileName, surfaceName);
        return surface;
    }

    [Fact]
    public void ExampleOpensToItsPointsTrianglesAndOutline()
    {
        IDesignSurface surface = Open("examples/design.xml", null, false);
        Assert.Equal(9, surface.Points.Count);
        Assert.Equal(8, surface.Triangles.Count);
        Assert.Equal(8, surface.BoundaryEdges.Count);
    }

    [Fact]
    public void OpensTheNamedOrFirstSurfaceAndPointsOnlyReadsNoTriangles()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "<LandXML><Surface name='A'><P id='a'>1 2 3</P></Surface><Surface name='B'>"
            + "<P id='1'>0 0 0</P><P id='2'>0 1 0</P><P id='3'>1 1 0</P><P id='4'>1 0 0</P><F>1 2 3</F><F>1 3 4</F></Surface></LandXML>");
        // With no name, the first surface, A with one point, is read.
        Assert.Single(Open(file, null, false).Points);
        IDesignSurface named = Open(file, "B", false);
        // Ids 1, 3 and 4 map to positions 0, 2 and 3.
        Assert.Equal(new int[] { 0, 2, 3 }, named.Triangles[1]);
        // The shared diagonal 1-3 cancels, leaving the four sides.
        Assert.Equal(4, named.BoundaryEdges.Count);
        Assert.Empty(Open(file, "B", true).Triangles);
        Assert.Throws<ArgumentOutOfRangeException>(delegate { SCS900ShapeObjectDB.Instance.CreateDesignSurface((DesignType)7, false, true); });
        File.Delete(file);
    }
}

public class GameEngineTests
{
    [Fact]
    public void OneFrameShowsTheSurfaceOnTheBackground()
    {
        IDesignSurface surface = DesignSurfaceTests.Open("examples/design.xml", null, false);
        List<View3D_MapObject> mapObjects = JsonConvert.DeserializeObject<List<View3D_MapObject>>(
            File.ReadAllText("examples/tickets.json"));
        Program.SetLanguage("en-US");
        ResourceConfig.Initialize("", "");
        // The colours are yellow boundary (0xFFFFFF00), navy background and grey mesh
        // (0xFF808080), and scheme 0 uses the mesh colour. Project 12 fills the title.
        using (GameEngine game = new GameEngine(null, null, surface, null, null, GridCoordinate.NorthEast, mapObjects,
            null, 0, -256, -16777088, -8355712, 12, false))
        {
            game.RunOneFrame();
            Assert.Equal("3D View - Project 12", game.Window.Title);
            Color[] pixels = new Color[game.GraphicsDevice.Viewport.Width * game.GraphicsDevice.Viewport.Height];
            game.GraphicsDevice.GetBackBufferData(pixels);
            // The corner shows only the background, while the centre, where the camera looks,
            // shows the surface.
            Assert.Equal(new Color(0, 0, 128), pixels[0]);
            Assert.NotEqual(pixels[0], pixels[pixels.Length / 2 + game.GraphicsDevice.Viewport.Width / 2]);
        }
    }
}
