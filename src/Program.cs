/*
 * Starts a standalone 3D view from eleven positional command-line arguments. It sets up log4net,
 * opens up to three design surfaces from files, applies the UI language and loads map objects from
 * a JSON file, then runs a GameEngine until it returns. The surfaces, the language statics and
 * ResourceConfig are process-wide state, and the finally block tears them down on both success and
 * failure. Any exception from that sequence is caught and only its message is logged, so Main does
 * not rethrow it.
 */
using System;
using System.Collections.Generic;
using Brimeto.SCS900.Monogame3D;
using Brimeto.SCS900.UI;
using Brimeto.SCS900.Resources;
using Microsoft.Xna.Framework;
using System.Globalization;
using Brimeto.Notelib;
using System.Resources;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Data.DataManagement;
using System.IO;
using Newtonsoft.Json;

static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        // All eleven arguments are read below without further checks, so a shorter list exits at
        // once; nothing is logged because logging is not yet configured, and extra arguments are
        // ignored.
        if (args.Length < 11)
            return;

        IApplicationLogger logger = null;
        IDesignSurface ds = null;
        IDesignSurface ds1 = null;
        IDesignSurface ds2 = null;

        try
        {
            ConfigureLogging();
            logger = Log4NetLogger.Create(log4net.LogManager.GetLogger(typeof(Program)));
            // Arguments 0 to 4 and 8 must be integers; otherwise int.Parse throws FormatException,
            // which the catch logs because the logger already exists by this point.
            int colorScheme = int.Parse(args[0]);
            int boundaryColor = int.Parse(args[1]);
            int backGroundColor = int.Parse(args[2]);
            int meshColor = int.Parse(args[3]);
            int projectId = int.Parse(args[4]);
            string dbPath = args[5];
            string designFile = args[6];
            string designFile2 = args[7];
            GridCoordinate gridCoordinateSystem = (GridCoordinate)int.Parse(args[8]);
            string language = args[9];
            string viewTickets = args[10];

            // Each surface is created only when its path is non-empty and the file exists;
            // otherwise it stays null and goes to GameEngine as null. It is assigned before
            // OpenDesignSurfaceFile runs, so a surface whose open throws is still closed in
            // finally.
            if (!string.IsNullOrEmpty(dbPath))
            {
                if (File.Exists(dbPath))
                {
                    ds = SCS900ShapeObjectDB.Instance.CreateDesignSurface(
                        DesignType.CrossSlopeSectionWithSurcharge, false, true);
                    ds.OpenDesignSurfaceFile(dbPath, null);
                }
            }

            if (!string.IsNullOrEmpty(designFile))
            {
                if (File.Exists(designFile))
                {
                    ds1 = SCS900ShapeObjectDB.Instance.CreateDesignSurface(
                        DesignType.CrossSlopeSectionWithSurcharge, false, true);
                    ds1.OpenDesignSurfaceFile(designFile, null);
                }
            }

            if (!string.IsNullOrEmpty(designFile2))
            {
                if (File.Exists(designFile2))
                {
                    ds2 = SCS900ShapeObjectDB.Instance.CreateDesignSurface(
                        DesignType.CrossSlopeSectionWithSurcharge, false, true);
                    ds2.OpenDesignSurfaceFile(designFile2, null);
                }
            }

            SetLanguage(language);

            ResourceConfig.Initialize("", "");

            List<View3D_MapObject> mapObjects = null;

            // viewTickets is a path to a JSON list of map objects; a JSON literal null yields a
            // null list, and a missing file throws and ends the run through the catch.
            using (StreamReader reader = new StreamReader(viewTickets))
            {
                string json = reader.ReadToEnd();
                mapObjects = JsonConvert.DeserializeObject<List<View3D_MapObject>>(json);
            }

            using (GameEngine game = new GameEngine(null, logger, ds, ds1, ds2, gridCoordinateSystem, mapObjects, null, colorScheme,
                boundaryColor, backGroundColor, meshColor, projectId, false))
            {
                game.Run();
            }
        }
        catch (Exception ex)
        {
            // The logger is null only when ConfigureLogging or the logger creation itself threw,
            // and in that case the exception is not recorded.
            if (logger != null)
                logger.Log(LoggingLevels.Info, ex.Message);
        }
        finally
        {
            if (ds != null)
                ds.Close();

            if (ds1 != null)
                ds1.Close();

            if (ds2 != null)
                ds2.Close();

            ResetLanguage();

            ResourceConfig.Destroy();
        }
    }

    /// <summary>
    /// Configures the application resources.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <returns>The selected language.</returns>
    /// <exception cref="System.Exception">Unsupported culture exception.</exception>
    public static SCS900Language SetLanguage(string language)
    {
        // Starts from the first supported entry, so an unmatched ID such as "xx" or an empty
        // string falls back to it instead of failing; == compares ordinally, so the case must
        // match exactly.
        SCS900Language.LanguageInfo foundLanguage = SCS900Language.SupportedLanguagesForROW[0];
        foreach (SCS900Language.LanguageInfo info in SCS900Language.SupportedLanguagesForROW)
        {
            if (info.ID == language)
            {
                foundLanguage = info;
                break;
            }
        }

        try
        {
            // Probes the culture before use; a lookup failure or a culture without CompareInfo
            // becomes a plain Exception that propagates to Main's catch.
            CultureInfo newCulture = CultureInfo.GetCultureInfo(foundLanguage.ID);

            // Sometimes a CultureInfo instance is returned with the CompareInfo set to NULL this causes exception
            // to be raised when application set it as the main culture.
            if (newCulture.CompareInfo == null)
                throw new Exception();
        }
        catch (ArgumentException)
        {
            throw new Exception();
        }
        catch (PlatformNotSupportedException)
        {
            throw new Exception();
        }

        SCS900Language scs900Lang = SCS900Language.CreateFromSupportedLanguage(
            CultureInfo.GetCultureInfo(foundLanguage.ID), foundLanguage.DisplayName);

        // The culture is set first because the next line copies it into NLResourceSmartString,
        // which then resolves text with the same culture and resource manager.
        SCS900Strings.Culture = scs900Lang.ResourceManagerCulture;
        NLResourceSmartString.ResourceCulture = SCS900Strings.Culture;
        NLResourceSmartString.ResourceManager = SCS900Strings.ResourceManager;
        return scs900Lang;
    }

    /// <summary>
    /// Restores the culture resource.
    /// </summary>
    public static void ResetLanguage()
    {
        SCS900Strings.Culture = null;
        NLResourceSmartString.ResourceCulture = null;
        NLResourceSmartString.ResourceManager = null;
    }

    static void ConfigureLogging()
    {
        //Setup the logging configuration
        log4net.Repository.Hierarchy.Hierarchy hierarchy = 
            (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();

        log4net.Appender.RollingFileAppender appender = new log4net.Appender.RollingFileAppender();

        // The name carries the local start time to the second
        // (SCS900GameStart-yyyyMMddHHmmss-log.txt in the base directory); with AppendToFile false,
        // a second run started within the same second overwrites the first run's file.
        string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "SCS900GameStart-" + DateTime.Now.ToString("yyyyMMddHHmmss") + "-log.txt");

        appender.File = logPath;
        appender.AppendToFile = false;
        // Rolls by size only: at 32MB the file becomes a numbered backup, -1 keeps backups without
        // limit, a positive CountDirection gives newer backups higher numbers, and
        // PreserveLogFileNameExtension keeps .txt at the end of each name.
        appender.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size;
        appender.MaxSizeRollBackups = -1;
        appender.MaximumFileSize = "32MB";
        appender.StaticLogFileName = true;
        
        appender.CountDirection = 1;
        appender.PreserveLogFileNameExtension = true;
        appender.Encoding = System.Text.Encoding.UTF8;
        appender.ImmediateFlush = true;

        log4net.Layout.XmlLayoutSchemaLog4j xmlLayout = new Log4jXmlLayout();
        appender.Layout = xmlLayout;
        appender.LockingModel = new log4net.Appender.FileAppender.ExclusiveLock();

        hierarchy.Root.AddAppender(appender);

        // The properties set above take effect only when ActivateOptions opens the file with them,
        // so this call must come after all of them.
        appender.ActivateOptions();

        log4net.Appender.DebugAppender debugAppender = new log4net.Appender.DebugAppender();
        debugAppender.ImmediateFlush = true;

        log4net.Layout.PatternLayout debugLayout = 
            new log4net.Layout.PatternLayout("Message: %m%n Log: %P{scenario} Thread: %t%n");
        debugAppender.Layout = debugLayout;

        hierarchy.Root.AddAppender(debugAppender);

        hierarchy.Root.Level = log4net.Core.Level.All;

        hierarchy.Configured = true;
    }
}
