/*
 * Each rule parser is built from a BaseAtRule that holds either the text after the at-keyword
 * (RawData) or the block body (BlockData), and the parsed parts are read back from its properties.
 * The last step reads update commands from commands.xml next to the program. Each command's value
 * and fallbacks are applied to a new, empty style with the command's style name, so nothing
 * carries over from one command to the next.
 */
using System;
using System.IO;
using Quaretix.ValleTra.Utils.CSSParser;

namespace Quaretix.ValleTra.Utils.CSSParser.Example {
    /// <summary>
    /// Runs the library's main jobs on sample text and prints what they give.
    /// </summary>
    public static class Program {
        public static void Main() {
            // The trailing semicolon may stay in RawData. The media list is split at the top-level
            // comma, giving "print" and "screen and (max-width: 400px)".
            ImportRule import = new ImportRule(new BaseAtRule { Name = "@import", RawData = "url(\"grid.css\") layer(base) supports(display: grid) print, screen and (max-width: 400px);" });
            Console.WriteLine("@import: url={0} layer={1} supports={2} media={3}", import.Url, import.LayerName, import.Supports, string.Join(" | ", import.MediaQueries));

            GoogleImportRule fonts = new GoogleImportRule(new BaseAtRule { Name = "@import", RawData = "url(https://fonts.googleapis.com/css?family=Roboto:400|Open+Sans&display=swap)" });
            // Merge folds the second rule's families into the first and rewrites the first rule's
            // RawData. Roboto ends up with both weights, and Inter is appended.
            fonts.Merge(new GoogleImportRule(new BaseAtRule { Name = "@import", RawData = "url(https://fonts.googleapis.com/css?family=Roboto:700|Inter)" }));
            Console.WriteLine("Google Fonts merged: {0}", fonts.RawData);

            FontFaceRule fontFace = new FontFaceRule(new BaseAtRule { Name = "@font-face", BlockData = "font-family: 'Inter'; src: local(Inter), url(/fonts/inter.woff2) format(woff2)" });
            foreach (FontSource source in fontFace.Sources)
                Console.WriteLine("@font-face src: {0} {1} {2}", source.SrcType, source.Url ?? source.LocalIdent, source.Format);

            // LoadList gives an empty list when the file does not exist, so a missing commands.xml
            // prints nothing.
            foreach (CssUpdateCommand command in CssUpdateCommand.LoadList(Path.Combine(AppContext.BaseDirectory, "commands.xml"))) {
                BaseStyle style = new BaseStyle { Name = command.StyleName };
                // The fallbacks are stored before the value, so the value comes last among the
                // entries of that property.
                style.SetElementValue(command.ElementName, command.GetSParam("value"), command.GetArrayParam("fallbacks"));
                Console.WriteLine("command {0} ({1}): {2} {{{3}}}", command.CommandName, command.Id, style.Name, string.Join("; ", style.Elements));
            }
        }
    }
}
