// Stand-in for the survey engine's interviewer script (outside code). Plain ES5 for the
// desktop's embedded browser.
//
// Survey format (.msf) of this stand-in, one item a line, '#' starts a comment:
//   name: value         settings before the first page: title, timeout (idle seconds),
//                       autosubmit (idle seconds on the submit page), siteid (yes: ask for one)
//   page [title]        starts a page
//   text <words>        words shown on the page; %SITEID% and %USER% are filled in by the host
//   <type> <id> <label> [| option | option ...]
//                       a question; type is choice, multi, open, number, photo, file or
//                       signature; ids hold no '_' (the host splits media button ids on it)
//
// The page posts to the MobileServer "/" with code (WebServer.InterviewerCodes) and state (the
// answers and page as URL-encoded pairs). Media buttons and signatures call
// window.external.MediaClick (a signature as "signaturesave_<PNG data URL>_<id>"), or post
// "/click" with that id when there is no window.external to call.
var Interviewer = (function () {
    var BACK = 20000, RESET = 20001, NEXT = 20002, CLOSE = 20003, SAVE = 20004,
        SYSTEM_ID = 20011, FILE_NOT_FOUND = 20015, NOT_A_SURVEY_FILE = 20017;
    var settings = {}, pages = [], answers = {}, current = 0;

    // Calls the host (ObjectForScriptingHelper); null when there is none.
    function host(name, arg) {
        try {
            return window.external[name](arg);
        } catch (e) {
            return null;
        }
    }

    function encode(fields) {
        var parts = [];
        for (var key in fields) {
            if (fields.hasOwnProperty(key)) {
                parts.push(encodeURIComponent(key) + '=' + encodeURIComponent(fields[key]));
            }
        }
        return parts.join('&');
    }

    function decode(text) {
        var fields = {};
        var parts = text ? text.split('&') : [];
        for (var i = 0; i < parts.length; i++) {
            var pair = parts[i].split('=');
            fields[decodeURIComponent(pair[0].replace(/\+/g, ' '))] = decodeURIComponent((pair[1] || '').replace(/\+/g, ' '));
        }
        return fields;
    }

    function post(path, fields, done) {
        var xhr = new XMLHttpRequest();
        xhr.open('POST', '/' + path, true);
        xhr.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        xhr.onreadystatechange = function () {
            if (xhr.readyState === 4 && done) {
                done(xhr.status === 200 ? xhr.responseText : null);
            }
        };
        xhr.send(encode(fields));
    }

    function state() {
        var fields = { page: String(current + 1) };
        for (var key in answers) {
            if (answers.hasOwnProperty(key)) {
                fields[key] = answers[key];
            }
        }
        return encode(fields);
    }

    function navigate(code) {
        post('', { code: String(code), state: state() });
    }

    function parse(text) {
        var lines = text.split(/\r?\n/), page = null;
        for (var i = 0; i < lines.length; i++) {
            var line = lines[i].replace(/^\s+|\s+$/g, '');
            if (line === '' || line.charAt(0) === '#') {
                continue;
            }
            var word = line.split(' ')[0], rest = line.substring(word.length + 1);
            if (word === 'page') {
                page = { title: rest, items: [] };
                pages.push(page);
            } else if (page === null) {
                var colon = line.indexOf(':');
                if (colon > 0) {
                    settings[line.substring(0, colon)] = line.substring(colon + 1).replace(/^\s+/, '');
                }
            } else if (word === 'text') {
                page.items.push({ type: 'text', label: rest });
            } else {
                var id = rest.split(' ')[0], bits = rest.substring(id.length + 1).split('|');
                var options = [];
                for (var j = 1; j < bits.length; j++) {
                    options.push(bits[j].replace(/^\s+|\s+$/g, ''));
                }
                page.items.push({ type: word, id: id, label: bits[0].replace(/\s+$/, ''), options: options });
            }
        }
    }

    function escape(text) {
        return String(text).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;');
    }

    function render(item) {
        var html = '<div class="question">', value = answers[item.id] || '', i;
        if (item.type === 'text') {
            return html + '<p>' + escape(item.label) + '</p></div>';
        }
        html += '<span class="label">' + escape(item.label) + '</span>';
        switch (item.type) {
            case 'choice':
            case 'multi':
                var kind = item.type === 'choice' ? 'radio' : 'checkbox', chosen = ',' + value + ',';
                for (i = 0; i < item.options.length; i++) {
                    html += '<label><input type="' + kind + '" name="' + item.id + '" value="' + escape(item.options[i]) + '"'
                        + (chosen.indexOf(',' + item.options[i] + ',') >= 0 ? ' checked="checked"' : '') + ' /> '
                        + escape(item.options[i]) + '</label><br />';
                }
                break;
            case 'photo':
            case 'file':
                // The host fills the id_1 box with [file]name[/file] and adds a Remove button.
                var button = 'fileupload_' + item.type + (item.type === 'photo' ? '_medium_' : '_') + item.id;
                html += '<input type="text" readonly="readonly" id="' + item.id + '_1" name="' + item.id + '_1" value="' + escape(answers[item.id + '_1'] || '') + '" />'
                    + '<input type="button" id="' + button + '" value="Choose..." onclick="Interviewer.media(this.id)" />';
                break;
            case 'signature':
                html += '<canvas id="' + item.id + '_canvas" width="400" height="150"></canvas><br />'
                    + '<input type="hidden" id="' + item.id + '_1" name="' + item.id + '_1" value="' + escape(answers[item.id + '_1'] || '') + '" />'
                    + '<input type="button" value="Clear" onclick="Interviewer.signature(\'' + item.id + '\', true)" />'
                    + '<input type="button" value="Keep signature" onclick="Interviewer.signature(\'' + item.id + '\', false)" />'
                    + ' <span id="' + item.id + '_saved">' + (answers[item.id + '_1'] ? 'Signature kept' : '') + '</span>';
                break;
            default:
                html += '<input type="text" name="' + item.id + '" value="' + escape(value) + '" />';
                break;
        }
        return html + '</div>';
    }

    function show() {
        var page = pages[current], html = page.title ? '<h2>' + escape(page.title) + '</h2>' : '';
        for (var i = 0; i < page.items.length; i++) {
            html += render(page.items[i]);
        }
        html += '<div class="nav">'
            + (current > 0 ? '<input type="button" name="back" value="Back" onclick="Interviewer.back()" />' : '')
            + '<input type="button" name="save" value="Save" onclick="Interviewer.save()" />'
            + '<input type="button" name="reset" value="Reset" onclick="Interviewer.reset()" />'
            + (current < pages.length - 1
                ? '<input type="button" name="next" value="Next" onclick="Interviewer.next()" />'
                : '<input type="button" name="submit" value="Submit" onclick="Interviewer.submit()" />')
            + '</div>';
        html = host('HTMLVarAdjust', html) || html.replace(/%SITEID%/g, escape(session.siteId)).replace(/%USER%/g, '');
        html = host('PageAdjust', html) || html;
        document.getElementById('page').innerHTML = html;
        for (i = 0; i < page.items.length; i++) {
            if (page.items[i].type === 'signature') {
                pad(document.getElementById(page.items[i].id + '_canvas'));
            }
        }
        host('PageHasChanged', String(current + 1));
    }

    // Lets the mouse draw on a signature canvas.
    function pad(canvas) {
        var context = canvas.getContext('2d'), drawing = false;
        function point(e) {
            var box = canvas.getBoundingClientRect();
            return { x: e.clientX - box.left, y: e.clientY - box.top };
        }
        canvas.onmousedown = function (e) {
            var p = point(e);
            drawing = true;
            context.beginPath();
            context.moveTo(p.x, p.y);
        };
        canvas.onmousemove = function (e) {
            if (drawing) {
                var p = point(e);
                context.lineTo(p.x, p.y);
                context.stroke();
            }
        };
        canvas.onmouseup = canvas.onmouseleave = function () {
            drawing = false;
        };
    }

    // Reads the answers on the shown page into answers.
    function collect() {
        var inputs = document.getElementById('page').getElementsByTagName('input');
        var checked = {};
        for (var i = 0; i < inputs.length; i++) {
            var input = inputs[i];
            if (!input.name || input.type === 'button') {
                continue;
            }
            if (input.type === 'radio' || input.type === 'checkbox') {
                checked[input.name] = checked[input.name] || [];
                if (input.checked) {
                    checked[input.name].push(input.value);
                }
            } else {
                answers[input.name] = input.value;
            }
        }
        for (var name in checked) {
            if (checked.hasOwnProperty(name)) {
                answers[name] = checked[name].join(',');
            }
        }
    }

    function move(step, code) {
        collect();
        current += step;
        navigate(code);
        show();
    }

    return {
        start: function () {
            answers = decode(session.state);
            current = Math.max(0, (parseInt(answers.page, 10) || 1) - 1);
            delete answers.page;
            if (location.search.indexOf('hasPartial=1') >= 0 && session.partialName) {
                document.getElementById('notice').innerHTML = 'Continuing ' + escape(session.partialName);
            }
            var xhr = new XMLHttpRequest();
            xhr.open('GET', '/' + encodeURIComponent(session.surveyFile), true);
            xhr.onreadystatechange = function () {
                if (xhr.readyState !== 4) {
                    return;
                }
                if (xhr.status !== 200) {
                    navigate(FILE_NOT_FOUND);
                    return;
                }
                parse(xhr.responseText);
                if (pages.length === 0) {
                    navigate(NOT_A_SURVEY_FILE);
                    return;
                }
                current = Math.min(current, pages.length - 1);
                document.title = settings.title || document.title;
                show();
                if (settings.siteid === 'yes' && !session.siteId) {
                    navigate(SYSTEM_ID);
                }
            };
            xhr.send();
        },
        next: function () { move(1, NEXT); },
        back: function () { move(-1, BACK); },
        save: function () { collect(); navigate(SAVE); },
        reset: function () { navigate(RESET); },
        submit: function () { collect(); navigate(CLOSE); },
        media: function (id) {
            collect();
            if (host('MediaClick', id) === null) {
                post('click', { id: id });
            }
        },
        // Sends the drawn signature to the host to be kept as a PNG, or clears it.
        signature: function (id, clear) {
            var canvas = document.getElementById(id + '_canvas');
            if (clear) {
                canvas.getContext('2d').clearRect(0, 0, canvas.width, canvas.height);
            }
            Interviewer.media('signaturesave_' + (clear ? '' : canvas.toDataURL('image/png')) + '_' + id);
            document.getElementById(id + '_1').value = answers[id + '_1'] = clear ? '' : 'signed';
            document.getElementById(id + '_saved').innerHTML = clear ? '' : 'Signature kept';
        }
    };
})();
