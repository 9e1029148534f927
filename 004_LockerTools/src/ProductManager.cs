/*
 * Turns barcode scans into product lookups. AttachScanner subscribes to the scanner's
 * TokenReceived event. Each token is kept in sn and matched against product serial numbers, with
 * the product type loaded. A match replaces product and raises productChanged; otherwise
 * productUnknown carries the token, and both signals go through Dispatcher.Run.
 */
using Locker.Tools.Data;
using Locker.Tools.Data.Models;
using Locker.Tools.Hardware;
using Microsoft.EntityFrameworkCore;
using Qml.Net;

namespace Locker.Tools
{
    [Signal("productUnknown", NetVariantType.String)]
    [Signal("productChanged")]
    public class ProductManager
    {
        public bool broken { get; set; } = false;

        public ProductManager()
        {
        }

        [NotifySignal("productChanged")]
        public Product product { get; set; }

        public string sn { get; set; }

        internal void AttachScanner(BarcodeScanner scanner)
        {            
            // Each call adds another handler, so attaching the same scanner twice handles every
            // token twice.
            scanner.TokenReceived += ProductManager_TokenReceived; 
        }

        private void ProductManager_TokenReceived(object sender, TokenReceivedEventArgs e)
        {
            // sn is set even when no product matches, so it always holds the last scanned token.
            sn = e.Token;

            using (var ctx = new AppDBContext())
            {
                var product = ctx.Products
                    .Include(b => b.Type)
                    .Where(b => b.SerialNumber.Equals(e.Token))
                    .FirstOrDefault();


                // On an unknown token, product keeps its previous value.
                if(product == null)
                {
                    Tools.Debug.Log("Product not found: " + e.Token);

                    Dispatcher.Run(delegate {
                        Signals.ActivateSignal(this, "productUnknown", sn);
                    });
                }
                else
                {
                    Tools.Debug.Log("Product found: " + product);
                    this.product = product;

                    Dispatcher.Run(delegate {
                        Signals.ActivateSignal(this, "productChanged");
                    });
                }
             }
        }
    }
}
