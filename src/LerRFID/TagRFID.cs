using System.Linq;
using System.Runtime.InteropServices;
using PCSC;

namespace LerRFID
{
    /// <summary>
    /// COM clients reach this class only through IReaderRFIDClass, because no class interface is
    /// generated.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C77906F8-59A9-4187-B818-2F6CABF1A2AF")] // Classe Construída
    public class TagRFID : ReaderRFID.IReaderRFIDClass
    {
        /// <summary>
        /// Returns the card identifier as uppercase hex with no separators, or empty text when
        /// there is no reader or the connection or transmit fails.
        /// </summary>
        public string LerRFID()
        {
            string tagReal = "";

            try
            {
                // Criar contexto de comunicação
                using (var context = ContextFactory.Instance.Establish(SCardScope.System))
                {
                    // Verificar leitores
                    var readerNames = context.GetReaders();
                    if (readerNames == null || readerNames.Length == 0)
                    {
                        return "";
                    }

                    // Usar o primeiro leitor disponível
                    string readerName = readerNames.First();

                    // Conectar ao leitor
                    using (var reader = new SCardReader(context))
                    {
                        // Shared mode lets other applications keep using the reader at the same
                        // time.
                        var status = reader.Connect(readerName, SCardShareMode.Shared, SCardProtocol.Any);
                        if (status != SCardError.Success)
                        {
                            return "";
                        }

                        // Enviar APDU de leitura
                        byte[] commandApdu = { 0xFF, 0xCA, 0x00, 0x00, 0x00 };
                        // 256 bytes holds the largest short APDU response.
                        byte[] receiveBuffer = new byte[256];
                        var transmitStatus = reader.Transmit(commandApdu, ref receiveBuffer);
                        if (transmitStatus != SCardError.Success)
                        {
                            return "";
                        }

                        // Processar resposta
                        // Transmit shrinks the buffer to the bytes actually received. Dropping the
                        // last two removes the status word, so a 4-byte identifier plus 90 00
                        // gives "0A1B2C3D".
                        byte[] tag = receiveBuffer.Take(receiveBuffer.Length - 2).ToArray();
                        tagReal = System.BitConverter.ToString(tag).Replace("-", "");

                        // Desconectar
                        reader.Disconnect(SCardReaderDisposition.Leave);
                    }
                }
            }
            catch (System.Exception e)
            {
                if (e.Message != "")
                {
                    return "";
                }
            }

            return tagReal;
        }
    }
}
