/*
 * Reads a UID once through TagRFID and prints it in quotes, so an empty result still shows.
 */
#:project src/LerRFID.csproj
ReaderRFID.IReaderRFIDClass reader = new LerRFID.TagRFID();
System.Console.WriteLine("UID: \"" + reader.LerRFID() + "\"");
